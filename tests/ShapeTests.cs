/*
 * Tests the shape-changing operations: reshape, slice, transpose, fill, concatenate and split.
 * Each is checked against the 3x4 matrix holding 1..12 in row-major order. Every operation has a
 * paired case where bad sizes, ranges or axis orders are rejected.
 */
using System;
using Xunit;

namespace ValdaDor.ArrayUtils.Tests
{
    public class ShapeTests
    {
        [Fact]
        public void ReshapeKeepsFlatOrderAndElementType()
        {
            var matrix = TestArrays.Matrix();

            var typed = ArrayUtils.Reshape<int>(matrix, 2, 6);
            Assert.Equal(new[] { 2, 6 }, ArrayUtils.GetShape(typed));
            // In a 2x6 array, row 1 starts at flat position 6, which holds 7.
            Assert.Equal(7, typed.GetValue(1, 0));

            // The non-generic overload still returns the source element type, int[].
            var untyped = ArrayUtils.Reshape(matrix, 12);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, Assert.IsType<int[]>(untyped));
        }

        [Fact]
        public void ReshapeToAnotherElementCountThrows()
        {
            var matrix = TestArrays.Matrix();

            // 5x2 gives 10 elements, not 12.
            Assert.Throws<ArgumentException>(() => ArrayUtils.Reshape<int>(matrix, 5, 2));
            Assert.Throws<ArgumentException>(() => ArrayUtils.Reshape(matrix, 5, 2));
        }

        [Fact]
        public void SliceIsEndExclusiveAndCountsNegativeIndicesFromTheEnd()
        {
            // Rows 1 up to 3 are rows 1 and 2. Columns -3 and -1 count back from 4 to 1 and 3, so
            // columns 1 and 2 are taken.
            var slice = (int[,])ArrayUtils.Slice(TestArrays.Matrix(), (1, 3), (-3, -1));

            Assert.Equal(new[] { 2, 2 }, ArrayUtils.GetShape(slice));
            Assert.Equal(new[,] { { 6, 7 }, { 10, 11 } }, slice);
        }

        [Fact]
        public void SliceWithStartNotBelowEndThrows()
        {
            // A start equal to its end, here rows 2 to 2, would give an empty range and throws.
            Assert.Throws<ArgumentException>(() => ArrayUtils.Slice(TestArrays.Matrix(), (2, 2), (0, 4)));
        }

        [Fact]
        public void TransposeReversesAxesOrFollowsTheGivenOrder()
        {
            var transposed = (int[,])ArrayUtils.Transpose(TestArrays.Matrix());
            Assert.Equal(new[] { 4, 3 }, ArrayUtils.GetShape(transposed));
            // transposed[3, 0] is matrix[0, 3], which holds 4.
            Assert.Equal(4, transposed[3, 0]);

            var cube = ArrayUtils.Reshape<int>(ArrayUtils.Arange(0, 24, 1), 2, 3, 4);
            // Axis i of the result is axis order[i] of the cube, so the shape goes from 2,3,4 to
            // 3,4,2.
            var permuted = ArrayUtils.Transpose(cube, new[] { 1, 2, 0 });
            Assert.Equal(new[] { 3, 4, 2 }, ArrayUtils.GetShape(permuted));
            // Result index (1, 0, 1) maps back to cube axis1 = 1, axis2 = 0, axis0 = 1, which is
            // cube (1, 1, 0).
            Assert.Equal(cube.GetValue(1, 1, 0), permuted.GetValue(1, 0, 1));
        }

        [Fact]
        public void TransposeWithOrderThatIsNotAPermutationThrows()
        {
            // Order {0, 0} repeats an axis, so it is not a permutation.
            Assert.Throws<ArgumentException>(() => ArrayUtils.Transpose(TestArrays.Matrix(), new[] { 0, 0 }));
        }

        [Fact]
        public void FillWholeOrRange()
        {
            var matrix = TestArrays.Matrix();
            // Start 3 with count 2 fills flat positions 3 and 4, which are [0, 3] and [1, 0].
            ArrayUtils.Fill(matrix, 5, 3, 2);
            Assert.Equal(new[,] { { 1, 2, 3, 5 }, { 5, 6, 7, 8 }, { 9, 10, 11, 12 } }, matrix);

            ArrayUtils.Fill(matrix, 0);
            Assert.Equal(new int[3, 4], matrix);
        }

        [Fact]
        public void FillWithCountPastTheEndThrows()
        {
            // Start 10 plus count 3 passes the length of 12.
            Assert.Throws<ArgumentOutOfRangeException>(() => ArrayUtils.Fill(TestArrays.Matrix(), 0, 10, 3));
        }

        [Fact]
        public void ConcatenateAlongEitherAxis()
        {
            var matrix = TestArrays.Matrix();

            // The default axis 0 stacks rows, so 3 + 1 rows of 4 give a 4x4 array.
            var rows = (int[,])ArrayUtils.Concatenate(new Array[] { matrix, new[,] { { 13, 14, 15, 16 } } });
            Assert.Equal(new[] { 4, 4 }, ArrayUtils.GetShape(rows));
            Assert.Equal(13, rows[3, 0]);

            var columns = (int[,])ArrayUtils.Concatenate(new Array[] { matrix, new[,] { { 21 }, { 22 }, { 23 } } }, 1);
            Assert.Equal(new[,] { { 1, 2, 3, 4, 21 }, { 5, 6, 7, 8, 22 }, { 9, 10, 11, 12, 23 } }, columns);
        }

        [Fact]
        public void ConcatenateWithDifferingLengthsOffTheAxisThrows()
        {
            // Stacking on axis 0 needs equal column counts, and here 4 differs from 3.
            Assert.Throws<ArgumentException>(() => ArrayUtils.Concatenate(new Array[] { TestArrays.Matrix(), new int[2, 3] }));
        }

        [Fact]
        public void SplitIntoEqualSectionsOrAtIndices()
        {
            var matrix = TestArrays.Matrix();

            // A single value here divides axis 1 into 2 equal sections of 2 columns.
            var halves = ArrayUtils.Split(matrix, new[] { 2 }, 1);
            Assert.Equal(2, halves.Length);
            Assert.Equal(new[,] { { 3, 4 }, { 7, 8 }, { 11, 12 } }, (int[,])halves[1]);

            // Two values give three pieces. The expected middle piece is row 1 alone and the last
            // is a single row, so the cuts fall at rows 1 and 2.
            var rows = ArrayUtils.Split(matrix, new[] { 2, 1 });
            Assert.Equal(3, rows.Length);
            Assert.Equal(new[,] { { 5, 6, 7, 8 } }, (int[,])rows[1]);
            Assert.Equal(new[] { 1, 4 }, ArrayUtils.GetShape(rows[2]));
        }

        [Fact]
        public void SplitThatCannotBeMadeThrows()
        {
            var matrix = TestArrays.Matrix();

            // Four columns cannot be divided into 3 equal sections.
            Assert.Throws<ArgumentException>(() => ArrayUtils.Split(matrix, new[] { 3 }, 1));
            // Zero sections along axis 0 is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => ArrayUtils.Split(matrix, new[] { 0 }));
        }
    }
}
