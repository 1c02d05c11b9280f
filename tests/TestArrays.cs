/*
 * Supplies a fresh 3x4 matrix holding 1..12, so tests can change it freely.
 */
namespace ValdaDor.ArrayUtils.Tests
{
    internal static class TestArrays
    {
        /// <summary>
        /// 新建一个3x4的int数组，按行优先顺序填入1..12
        /// </summary>
        public static int[,] Matrix()
        {
            return new int[,] { { 1, 2, 3, 4 }, { 5, 6, 7, 8 }, { 9, 10, 11, 12 } };
        }
    }
}
