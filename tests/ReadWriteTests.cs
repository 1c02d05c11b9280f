using System;
using Xunit;

namespace ValdaDor.ArrayUtils.Tests
{
    public class ReadWriteTests
    {
        [Fact]
        public void BatchWriteCarriesAcrossRowsAndReadsBack()
        {
            var matrix = new int[3, 4];
            ArrayUtils.Write(matrix, new[] { 7, 8, 9 }, 6);

            Assert.Equal(7, matrix[1, 2]);
            Assert.Equal(8, matrix[1, 3]);
            Assert.Equal(9, matrix[2, 0]);
            Assert.Equal(8, ArrayUtils.Read<int>(matrix, 7));
        }
    }
}
