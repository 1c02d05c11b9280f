/*
 * Tests the reductions over every element of a multi-dimensional array, and the searches that
 * return flat row-major positions.
 */
using System;
using Xunit;

namespace ValdaDor.ArrayUtils.Tests
{
    public class ReduceSearchTests
    {
        [Fact]
        public void SumAverageMaxMin()
        {
            var matrix = new[,] { { 3, 9, 1 }, { 7, 2, 8 } };

            Assert.Equal(30, ArrayUtils.Sum<int>(matrix));
            // The sum 30 over 6 elements gives 5.0.
            Assert.Equal(5.0, ArrayUtils.Average<int>(matrix));
            Assert.Equal(9, ArrayUtils.Max<int>(matrix));
            Assert.Equal(1, ArrayUtils.Min<int>(matrix));
        }

        [Fact]
        public void AverageMaxMinOfAnEmptyArrayThrow()
        {
            var empty = new int[0, 3];

            // With no elements there is nothing to average or compare, so each of these throws.
            Assert.Throws<InvalidOperationException>(() => ArrayUtils.Average<int>(empty));
            Assert.Throws<InvalidOperationException>(() => ArrayUtils.Max<int>(empty));
            Assert.Throws<InvalidOperationException>(() => ArrayUtils.Min<int>(empty));
        }

        [Fact]
        public void WhereAndFindFirstGiveFlatPositions()
        {
            var matrix = TestArrays.Matrix();

            // Values 5 and 10 sit at flat positions 4 and 9.
            Assert.Equal(new[] { 4, 9 }, ArrayUtils.Where<int>(matrix, item => item % 5 == 0));
            Assert.Equal(6, ArrayUtils.FindFirst(matrix, 7));
            // A value that is absent gives -1.
            Assert.Equal(-1, ArrayUtils.FindFirst(matrix, 99));
        }
    }
}
