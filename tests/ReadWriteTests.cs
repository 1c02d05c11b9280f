/*
 * Tests reading and writing by flat row-major position, alone and in batches that carry across
 * rows. They also cover shape queries and the Foreach visitors. A failed batch write must leave
 * the array untouched.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace ValdaDor.ArrayUtils.Tests
{
    public class ReadWriteTests
    {
        [Fact]
        public void ReadAndWriteOneValueByFlatPosition()
        {
            var matrix = TestArrays.Matrix();
            ArrayUtils.Write(matrix, 99, 7);

            // Position 7 in a 3x4 array is row 7/4 = 1, column 7%4 = 3.
            Assert.Equal(99, matrix[1, 3]);
            Assert.Equal(99, ArrayUtils.Read<int>(matrix, 7));
            Assert.Equal(9, ArrayUtils.Read<int>(matrix, 8));
            // Position 12 equals the length, one past the last element.
            Assert.Throws<ArgumentOutOfRangeException>(() => ArrayUtils.Read<int>(matrix, 12));
        }

        [Fact]
        public void BatchWriteCarriesAcrossRowsAndReadsBack()
        {
            var matrix = new int[3, 4];
            // Start 6 is [1, 2], and the third value carries over into the next row at [2, 0].
            ArrayUtils.Write(matrix, new[] { 7, 8, 9 }, 6);

            Assert.Equal(7, matrix[1, 2]);
            Assert.Equal(8, matrix[1, 3]);
            Assert.Equal(9, matrix[2, 0]);
            Assert.Equal(8, ArrayUtils.Read<int>(matrix, 7));
        }

        [Fact]
        public void BatchWritePastTheEndThrowsAndLeavesArrayUnchanged()
        {
            var matrix = TestArrays.Matrix();

            Assert.Throws<ArgumentException>(() => ArrayUtils.Write(matrix, new[] { 0, 0, 0 }, 10));
            // The array still equals a fresh matrix, so nothing was written before the throw.
            Assert.Equal(TestArrays.Matrix(), matrix);
        }

        [Fact]
        public void ShapeQueries()
        {
            var matrix = TestArrays.Matrix();

            Assert.Equal(12, ArrayUtils.GetLength(matrix));
            // A zero-length dimension gives a total length of 0.
            Assert.Equal(0, ArrayUtils.GetLength(new int[3, 0]));
            Assert.Equal(new[] { 3, 4 }, ArrayUtils.GetShape(matrix));
            // Row 1 times 4 columns, plus column 3, gives 7.
            Assert.Equal(7, ArrayUtils.GetLinearIndex(matrix, 1, 3));
            Assert.Equal("Rank: 2, Dimensions: [3, 4], Length: 12", ArrayUtils.GetShapeInfo(matrix));
            Assert.Equal("null", ArrayUtils.GetShapeInfo(null));
        }

        [Fact]
        public void GetLinearIndexRejectsWrongIndices()
        {
            var matrix = TestArrays.Matrix();

            // A rank-2 array given one index is rejected as an argument error.
            Assert.Throws<ArgumentException>(() => ArrayUtils.GetLinearIndex(matrix, 1));
            // Column 4 is outside a dimension of length 4.
            Assert.Throws<ArgumentOutOfRangeException>(() => ArrayUtils.GetLinearIndex(matrix, 0, 4));
        }

        [Fact]
        public void ForeachVisitsInRowMajorOrderAndWritesBack()
        {
            var matrix = TestArrays.Matrix();
            ArrayUtils.Foreach<int>(matrix, (ref int item) => item *= 10);
            // This overload stores the returned value, so the results become 10*n + 1.
            ArrayUtils.Foreach<int>(matrix, item => item + 1);

            var seen = new List<int>();
            ArrayUtils.ForeachReadOnly<int>(matrix, seen.Add);

            Assert.Equal(new[] { 11, 21, 31, 41, 51, 61, 71, 81, 91, 101, 111, 121 }, seen);
        }
    }
}
