/*
 * Runs a 2x3 int matrix through the array helpers: it fills it by flat row-major position, reads
 * one position back, reshapes, transposes and sums. Shape info is printed after each step.
 */
using System;
using ValdaDor.ArrayUtils;

namespace ArrayUtilsExample
{
    /// <summary>
    /// 示例程序：按线性位置写入和读取二维数组，再重塑、转置并求和
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var matrix = new int[2, 3];
            ArrayUtils.Write(matrix, new[] { 1, 2, 3, 4, 5, 6 }, 0);
            Console.WriteLine($"写入后: {ArrayUtils.GetShapeInfo(matrix)}");
            // Flat position 4 of a 2x3 array is row 4/3 = 1, column 4%3 = 1, which holds 5.
            Console.WriteLine($"位置4的元素: {ArrayUtils.Read<int>(matrix, 4)}");

            var reshaped = ArrayUtils.Reshape<int>(matrix, 3, 2);
            Console.WriteLine($"重塑后: {ArrayUtils.GetShapeInfo(reshaped)}, 位置(2, 0)的元素: {reshaped.GetValue(2, 0)}");

            var transposed = ArrayUtils.Transpose(matrix);
            // Transposed (2, 0) is original (0, 2), which holds 3.
            Console.WriteLine($"转置后: {ArrayUtils.GetShapeInfo(transposed)}, 位置(2, 0)的元素: {transposed.GetValue(2, 0)}");

            Console.WriteLine($"总和: {ArrayUtils.Sum<int>(matrix)}");
        }
    }
}
