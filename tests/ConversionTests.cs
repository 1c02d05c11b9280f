/*
 * Tests that conversion keeps array shape and that byte round-trips use little-endian row-major
 * layout. They also cover cloning and copying by flat position, and how Arange and Linspace count
 * their points. Most cases build their input from TestArrays.Matrix, so each gets a fresh 3x4
 * array.
 */
using System;
using Xunit;

namespace ValdaDor.ArrayUtils.Tests
{
    public class ConversionTests
    {
        private struct Pair
        {
            public int X;
            public int Y;
        }

        [Fact]
        public void ConvertKeepsTheShape()
        {
            var converted = ArrayUtils.Convert<int, double>(TestArrays.Matrix(), item => item / 2.0);

            Assert.Equal(new[] { 3, 4 }, ArrayUtils.GetShape(converted));
            // The last element is 12, and 12 / 2.0 gives 6.0.
            Assert.Equal(6.0, Assert.IsType<double[,]>(converted)[2, 3]);
        }

        [Fact]
        public void BytesRoundTripInLittleEndian()
        {
            var matrix = new[,] { { 1, 256 }, { -1, 0x01020304 } };

            var bytes = ArrayUtils.ToBytes<int>(matrix);
            // Elements go in row-major order, four bytes each with the low byte first, so 256 is
            // 0,1,0,0, -1 is all 255, and 0x01020304 is 4,3,2,1.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 1, 0, 0, 255, 255, 255, 255, 4, 3, 2, 1 }, bytes);
            Assert.Equal(matrix, Assert.IsType<int[,]>(ArrayUtils.FromBytes<int>(bytes, 2, 2)));

            var linear = ArrayUtils.ToBytes<int>(new[] { 1, 2 });
            Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 }, linear);
            Assert.Equal(new[] { 1, 2 }, Assert.IsType<int[]>(ArrayUtils.FromBytes<int>(linear, 2)));

            var pairs = new[] { new Pair { X = 1, Y = 2 } };
            var pairBytes = ArrayUtils.ToBytes<Pair>(pairs);
            // The expected bytes assume X then Y, four bytes each with nothing between them.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 }, pairBytes);
            Assert.Equal(pairs, Assert.IsType<Pair[]>(ArrayUtils.FromBytes<Pair>(pairBytes, 1)));

            var chars = ArrayUtils.ToBytes<char>(new[] { 'A', 'B' });
            Assert.Equal(new byte[] { 65, 0, 66, 0 }, chars);
            // Each char takes two bytes, and the shape read back is the one passed to FromBytes,
            // here 2x1, not the source's 1-D shape.
            Assert.Equal(new[,] { { 'A' }, { 'B' } }, Assert.IsType<char[,]>(ArrayUtils.FromBytes<char>(chars, 2, 1)));
        }

        [Fact]
        public void FromBytesWithACountThatDoesNotFitTheShapeThrows()
        {
            // A 2x2 int array needs 16 bytes, and 15 does not fit.
            Assert.Throws<ArgumentException>(() => ArrayUtils.FromBytes<int>(new byte[15], 2, 2));
        }

        [Fact]
        public void CloneIsNewAndCopyGoesByFlatPosition()
        {
            var matrix = TestArrays.Matrix();
            var clone = (int[,])ArrayUtils.Clone(matrix);
            clone[0, 0] = 0;
            Assert.Equal(1, matrix[0, 0]);
            Assert.Equal(12, clone[2, 3]);

            var destination = new int[2, 2];
            // Three values from source position 5 (6, 7, 8) land at destination positions 1 to 3,
            // and position 0 keeps its zero.
            ArrayUtils.Copy(matrix, destination, 5, 1, 3);
            Assert.Equal(new[,] { { 0, 6 }, { 7, 8 } }, destination);
        }

        [Fact]
        public void CopyPastTheEndOfEitherArrayThrows()
        {
            var destination = new int[2, 2];

            // Source position 10 plus 3 values passes the source length of 12.
            Assert.Throws<ArgumentOutOfRangeException>(() => ArrayUtils.Copy(TestArrays.Matrix(), destination, 10, 0, 3));
            // Destination position 2 plus 3 values passes the destination length of 4.
            Assert.Throws<ArgumentOutOfRangeException>(() => ArrayUtils.Copy(TestArrays.Matrix(), destination, 0, 2, 3));
            // The destination is still all zeros, so a failing copy writes nothing.
            Assert.Equal(new int[2, 2], destination);
        }

        [Fact]
        public void ArangeCountsTheCeilingOfItsSteps()
        {
            // The range 10 - 0 over step 3 is 3.33, whose ceiling gives 4 values. A negative step
            // going up yields no values, and a zero step throws.
            Assert.Equal(new[] { 0, 3, 6, 9 }, ArrayUtils.Arange(0, 10, 3));
            Assert.Empty(ArrayUtils.Arange(0, 10, -1));
            Assert.Throws<ArgumentException>(() => ArrayUtils.Arange(0, 10, 0));
        }

        [Fact]
        public void LinspaceWithAndWithoutEndpoint()
        {
            Assert.Equal(new[] { 0.0, 2.0, 4.0, 6.0, 8.0 }, ArrayUtils.Linspace(0.0, 8.0, 5));
            // Without the endpoint the step is 10 / 5 = 2 and 10 is left out, so the same points
            // come out as 0..8 with the endpoint.
            Assert.Equal(new[] { 0.0, 2.0, 4.0, 6.0, 8.0 }, ArrayUtils.Linspace(0.0, 10.0, 5, false));
            // A single point yields just the start.
            Assert.Equal(new[] { 1.0 }, ArrayUtils.Linspace(0.0, 1.0, 1));
            Assert.Empty(ArrayUtils.Linspace(0.0, 1.0, 0));
        }
    }
}
