/*
 * Provides helpers over System.Array of any rank, built on one row-major mapping between a flat
 * linear index and per-dimension indices, where the last dimension varies fastest. Read, Write,
 * Fill, Foreach and the search and aggregate methods visit elements by linear index and turn it
 * into coordinates with GetIndicesFromLinearIndex. Reshape, Slice, Transpose, Concatenate and
 * Split each allocate a new array with Array.CreateInstance and copy elements one at a time
 * through GetValue and SetValue. ToBytes and FromBytes move unmanaged element data to and from raw
 * bytes in that same row-major order. Arange and Linspace build flat sequences with runtime-bound
 * arithmetic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ValdaDor.ArrayUtils
{
    /// <summary>
    /// Holds no fields; every working buffer is a local allocated per call, so calls share nothing
    /// but the arrays passed in.
    /// </summary>
    public static class ArrayUtils
    {
        #region 参数验证辅助方法
        /// <summary>
        /// 验证参数是否为null，如果为null则抛出异常
        /// </summary>
        private static void ThrowIfNull(object argument, string paramName = null)
        {
            // paramName may be null, in which case the exception carries no parameter name;
            // callers pass their own parameter name, or an element label such as arrays[1] in
            // Concatenate.
            if (argument == null)
            {
                throw new ArgumentNullException(paramName);
            }
        }
        #endregion

        #region 核心方法
        /// <summary>
        /// 从指定线性索引读取数据
        /// </summary>
        public static T Read<T>(Array src, int index)
        {
            ThrowIfNull(src, nameof(src));

            // The linear index is range-checked and split into coordinates, so an index outside 0
            // to length - 1 throws ArgumentOutOfRangeException naming linearIndex rather than
            // index.
            var indices = GetIndicesFromLinearIndex(src, index);
            // The object from GetValue is cast straight to T, an unboxing cast for value types, so
            // T must match the stored element type: Read<long> on an int[,] throws
            // InvalidCastException instead of widening.
            return (T)src.GetValue(indices);
        }

        /// <summary>
        /// 向指定线性索引写入数据
        /// </summary>
        public static void Write<T>(Array src, T value, int index)
        {
            ThrowIfNull(src, nameof(src));

            // Uses the same range check and coordinate mapping as Read, so Read and Write with the
            // same linear index always address the same element.
            var indices = GetIndicesFromLinearIndex(src, index);
            src.SetValue(value, indices);
        }

        /// <summary>
        /// 批量写入数据
        /// </summary>
        public static void Write<T>(Array src, T[] values, int startIndex)
        {
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(values, nameof(values));

            var totalLength = GetLength(src);
            // startIndex must name an existing element even when values is empty, so an empty
            // write at the end position is still rejected.
            if (startIndex < 0 || startIndex >= totalLength)
            {
                throw new ArgumentOutOfRangeException(nameof(startIndex));
            }

            // The whole run must fit in the array: for a 2x3 array, startIndex 4 with 3 values
            // reaches 7, which is more than 6, and is rejected before anything is written.
            if (startIndex + values.Length > totalLength)
            {
                throw new ArgumentException($"批量写入数据越界。起始索引: {startIndex}, 写入长度: {values.Length}, 源数组长度: {totalLength}");
            }

            var rank = src.Rank;
            var dimensions = new int[rank];
            var indices = new int[rank];

            for (int d = 0; d < rank; d++)
            {
                dimensions[d] = src.GetLength(d);
            }

            // The start position is decomposed once in row-major order: shape [2,3] with
            // startIndex 2 gives indices [0,2].
            var remaining = startIndex;
            for (int d = rank - 1; d >= 0; d--)
            {
                indices[d] = remaining % dimensions[d];
                remaining /= dimensions[d];
            }

            for (int i = 0; i < values.Length; i++)
            {
                src.SetValue(values[i], indices);

                // Indices advance like an odometer instead of being re-divided for each element:
                // from [0,2] the last entry becomes 3, equals its length, resets to 0 and carries
                // into dimension 0, giving [1,0]. After the final write the carry may run off
                // dimension 0 and leave all zeros, which has no effect because the loop then ends.
                for (int d = rank - 1; d >= 0; d--)
                {
                    indices[d]++;
                    if (indices[d] < dimensions[d])
                    {
                        break;
                    }
                    indices[d] = 0;
                }
            }
        }

        /// <summary>
        /// 获取数组的总元素数量
        /// </summary>
        public static int GetLength(Array src)
        {
            ThrowIfNull(src, nameof(src));

            // Product of all dimension lengths, so any zero-length dimension makes the total 0 and
            // every loop bounded by it runs no iterations.
            int totalLength = 1;
            for (int d = 0; d < src.Rank; d++)
            {
                totalLength *= src.GetLength(d);
            }
            return totalLength;
        }

        /// <summary>
        /// 从线性索引计算多维索引
        /// </summary>
        private static int[] GetIndicesFromLinearIndex(Array src, int linearIndex)
        {
            int totalLength = GetLength(src);
            // An array whose total length is 0 rejects every index, but loops bounded by GetLength
            // never call this for such an array.
            if (linearIndex < 0 || linearIndex >= totalLength)
            {
                throw new ArgumentOutOfRangeException(nameof(linearIndex));
            }

            var indices = new int[src.Rank];
            // Row-major decomposition, last dimension fastest: for shape [2,3], linear index 4
            // gives 4 % 3 = 1 for dimension 1, then 4 / 3 = 1 and 1 % 2 = 1 for dimension 0, so
            // [1,1]. The indices are zero-based. Every linear-index method in the class depends on
            // this order, so changing it changes the meaning of every linear index callers hold.
            for (int d = src.Rank - 1; d >= 0; d--)
            {
                indices[d] = linearIndex % src.GetLength(d);
                linearIndex /= src.GetLength(d);
            }
            return indices;
        }

        /// <summary>
        /// 计算多维索引在线性数组中的索引
        /// </summary>
        public static int GetLinearIndex(Array src, params int[] indices)
        {
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(indices, nameof(indices));

            if (indices.Length != src.Rank)
            {
                throw new ArgumentException($"索引维度({indices.Length})与数组维度({src.Rank})不匹配");
            }

            // Inverse of GetIndicesFromLinearIndex: walking from the last dimension, each index is
            // weighted by the product of the lengths after it. For shape [2,3] and indices [1,1]:
            // 1 * 1 = 1, the multiplier becomes 3, then 1 * 3 = 3, for a total of 4.
            int linearIndex = 0;
            int multiplier = 1;

            for (int d = src.Rank - 1; d >= 0; d--)
            {
                // Each index is checked against its own dimension, so [0,4] on shape [2,3] is
                // rejected even though it would map to 4, which lies inside the total length.
                if (indices[d] < 0 || indices[d] >= src.GetLength(d))
                {
                    throw new ArgumentOutOfRangeException($"索引{d}超出范围");
                }

                linearIndex += indices[d] * multiplier;
                multiplier *= src.GetLength(d);
            }

            return linearIndex;
        }

        /// <summary>
        /// 显示数组形状信息
        /// </summary>
        public static string GetShapeInfo(Array src)
        {
            // Returns the text null instead of throwing; for an int[2,3] the result is Rank: 2,
            // Dimensions: [2, 3], Length: 6.
            if (src == null) return "null";

            var dimensions = new int[src.Rank];
            for (int d = 0; d < src.Rank; d++)
            {
                dimensions[d] = src.GetLength(d);
            }

            return $"Rank: {src.Rank}, Dimensions: [{string.Join(", ", dimensions)}], Length: {GetLength(src)}";
        }
        #endregion

        #region 迭代工具
        /// <summary>
        /// 遍历数组元素并执行操作（可修改元素），支持引用传递
        /// </summary>
        public static void Foreach<T>(Array src, ActionRef<T> action)
        {
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(action, nameof(action));

            // Coordinates are recomputed from scratch for each element. The delegate receives a
            // local copy by ref, and only the SetValue after it carries the change back into the
            // array, so every element is written back whether or not the delegate changed it.
            int totalLength = GetLength(src);
            for (int i = 0; i < totalLength; i++)
            {
                // 获取当前索引的多维索引
                var indices = GetIndicesFromLinearIndex(src, i);

                // 获取元素值并创建引用
                var element = (T)src.GetValue(indices);

                // 执行操作
                action(ref element);

                // 将可能修改后的值写回数组
                src.SetValue(element, indices);
            }
        }

        /// <summary>
        /// 遍历数组元素并执行操作（可修改元素），支持Func委托
        /// </summary>
        public static void Foreach<T>(Array src, Func<T, T> action)
        {
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(action, nameof(action));

            // The returned value replaces the element unconditionally; a delegate that returns its
            // argument unchanged writes back the same value.
            int totalLength = GetLength(src);
            for (int i = 0; i < totalLength; i++)
            {
                // 获取当前索引的多维索引
                var indices = GetIndicesFromLinearIndex(src, i);

                // 获取元素值
                var element = (T)src.GetValue(indices);

                // 执行操作并获取新值
                var newValue = action(element);

                // 将新值写回数组
                src.SetValue(newValue, indices);
            }
        }

        /// <summary>
        /// 遍历数组元素并执行操作（只读操作）
        /// </summary>
        public static void ForeachReadOnly<T>(Array src, Action<T> action)
        {
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(action, nameof(action));

            // Nothing is written back, so for value types changes to the argument are lost; for
            // reference-type elements the delegate can still alter the object the array refers to.
            int totalLength = GetLength(src);
            for (int i = 0; i < totalLength; i++)
            {
                // 获取当前索引的多维索引
                var indices = GetIndicesFromLinearIndex(src, i);

                // 获取元素值
                var element = (T)src.GetValue(indices);

                // 执行操作
                action(element);
            }
        }
        #endregion

        #region 数组操作方法
        /// <summary>
        /// 改变数组的形状，将数组从一种形状重塑为另一种形状，但保持元素总数不变
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="src">要重塑的源数组</param>
        /// <param name="newShape">新的形状，每个维度的长度</param>
        /// <returns>重塑后的新数组</returns>
        /// <exception cref="ArgumentNullException">当src或newShape为null时</exception>
        /// <exception cref="ArgumentException">当newShape为空或元素总数不匹配时</exception>
        /// <exception cref="ArgumentOutOfRangeException">当newShape中的维度长度小于等于0时</exception>
        public static Array Reshape<T>(Array src, params int[] newShape)
        {
            // 检查参数是否为null
            ThrowIfNull(src, nameof(src));
            // Both the generic and non-generic Reshape validate in the same order: null arguments,
            // an empty shape, then non-positive lengths, then the element-count match.
            ThrowIfNull(newShape, nameof(newShape));

            if (newShape.Length == 0)
            {
                throw new ArgumentException("新形状不能为空");
            }

            for (int i = 0; i < newShape.Length; i++)
            {
                // Zero or negative lengths are rejected, so an array whose total length is 0 can
                // never be reshaped: a product of positive lengths never equals 0.
                if (newShape[i] <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(newShape), $"维度{i}的长度必须大于0，当前值为{newShape[i]}");
                }
            }

            // 计算新形状的总元素数
            int newTotalLength = 1;
            // The product of the new lengths must equal the source total: a [2,3] source accepts
            // [3,2], [6] or [1,6], while [4,2] gives 8 and is rejected.
            for (int i = 0; i < newShape.Length; i++)
            {
                newTotalLength *= newShape[i];
            }

            // 计算原数组的总元素数
            int originalTotalLength = GetLength(src);
            if (originalTotalLength != newTotalLength)
            {
                throw new ArgumentException($"新形状的元素总数({newTotalLength})与源数组的元素总数({originalTotalLength})不匹配");
            }

            // 创建新数组
            Array result = Array.CreateInstance(typeof(T), newShape);

            // 复制数据，保持元素顺序
            for (int i = 0; i < originalTotalLength; i++)
            {
                // 获取原数组的多维索引
                var oldIndices = GetIndicesFromLinearIndex(src, i);
                // 获取原数组的值
                var value = (T)src.GetValue(oldIndices);

                // 获取新数组的多维索引
                var newIndices = GetIndicesFromLinearIndex(result, i);
                // 设置新数组的值
                result.SetValue(value, newIndices);
            }

            // Elements keep their row-major order: source [1,1] in a [2,3] array is linear 4 and
            // lands at [2,0] in a [3,2] result. The result's element type is T, not the source's,
            // and every value is cast to T, so T must match the stored element type.
            return result;
        }

        /// <summary>
        /// 改变数组的形状，将数组从一种形状重塑为另一种形状，但保持元素总数不变
        /// </summary>
        /// <param name="src">要重塑的源数组</param>
        /// <param name="newShape">新的形状，每个维度的长度</param>
        /// <returns>重塑后的新数组</returns>
        /// <exception cref="ArgumentNullException">当src或newShape为null时</exception>
        /// <exception cref="ArgumentException">当newShape为空或元素总数不匹配时</exception>
        /// <exception cref="ArgumentOutOfRangeException">当newShape中的维度长度小于等于0时</exception>
        public static Array Reshape(Array src, params int[] newShape)
        {
            // 检查参数是否为null
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(newShape, nameof(newShape));

            if (newShape.Length == 0)
            {
                throw new ArgumentException("新形状不能为空");
            }

            for (int i = 0; i < newShape.Length; i++)
            {
                if (newShape[i] <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(newShape), $"维度{i}的长度必须大于0，当前值为{newShape[i]}");
                }
            }

            // 计算新形状的总元素数
            int newTotalLength = 1;
            for (int i = 0; i < newShape.Length; i++)
            {
                newTotalLength *= newShape[i];
            }

            // 计算原数组的总元素数
            int originalTotalLength = GetLength(src);
            // Same checks and row-major copy as Reshape<T>, but the result takes the source's
            // runtime element type and values pass through as object, so any element type works
            // without choosing T.
            if (originalTotalLength != newTotalLength)
            {
                throw new ArgumentException($"新形状的元素总数({newTotalLength})与源数组的元素总数({originalTotalLength})不匹配");
            }

            // 创建新数组，使用与源数组相同的元素类型
            Array result = Array.CreateInstance(src.GetType().GetElementType() ?? throw new ArgumentException("无法确定源数组的元素类型"), newShape);

            // 复制数据，保持元素顺序
            for (int i = 0; i < originalTotalLength; i++)
            {
                // 获取原数组的多维索引
                var oldIndices = GetIndicesFromLinearIndex(src, i);
                // 获取原数组的值
                object value = src.GetValue(oldIndices);

                // 获取新数组的多维索引
                var newIndices = GetIndicesFromLinearIndex(result, i);
                // 设置新数组的值
                result.SetValue(value, newIndices);
            }

            return result;
        }

        /// <summary>
        /// 获取数组的形状
        /// </summary>
        /// <param name="src">要获取形状的数组</param>
        /// <returns>数组的形状，每个维度的长度组成的数组</returns>
        /// <exception cref="ArgumentNullException">当传入的src为null时</exception>
        public static int[] GetShape(Array src)
        {
            ThrowIfNull(src, nameof(src));
            
            // Returns a new array on every call, so callers such as Split can overwrite entries
            // without touching the source.
            var shape = new int[src.Rank];
            for (int i = 0; i < src.Rank; i++)
            {
                shape[i] = src.GetLength(i);
            }
            return shape;
        }

        /// <summary>
        /// 递归复制切片数组的数据
        /// </summary>
        /// <param name="src">源数组</param>
        /// <param name="dst">目标数组</param>
        /// <param name="startIndices">起始索引</param>
        /// <param name="newShape">新形状</param>
        /// <param name="indices">当前索引数组</param>
        /// <param name="dimension">当前处理的维度</param>
        private static void CopySliceRecursive(Array src, Array dst, int[] startIndices, int[] newShape, int[] indices, int dimension)
        {
            // Depth-first walk over the result's shape using one shared indices buffer: each level
            // fixes its own dimension and recurses, and the deepest level copies a run along the
            // last dimension. indices holds result-relative positions and keeps the last position
            // visited afterwards. Requires rank of at least 1 and newShape equal to dst's lengths.
            if (dimension == indices.Length - 1)
            {
                // 复制最后一个维度的数据
                for (int i = 0; i < newShape[dimension]; i++)
                {
                    indices[dimension] = i;
                    // A fresh source index array is built for each element because indices must
                    // stay unshifted for the destination write and for the next step; with
                    // startIndices [0,1], result position [1,0] reads source [1,1].
                    var srcIndices = new int[indices.Length];
                    for (int j = 0; j < indices.Length; j++)
                    {
                        srcIndices[j] = startIndices[j] + indices[j];
                    }

                    // 读取源数据并复制到目标位置
                    var value = src.GetValue(srcIndices);
                    dst.SetValue(value, indices);
                }
            }
            else
            {
                // 递归处理下一个维度
                for (int i = 0; i < newShape[dimension]; i++)
                {
                    indices[dimension] = i;
                    CopySliceRecursive(src, dst, startIndices, newShape, indices, dimension + 1);
                }
            }
        }

        /// <summary>
        /// 对数组进行切片操作
        /// </summary>
        /// <param name="src">要切片的源数组</param>
        /// <param name="ranges">每个维度的切片范围，例如：[(0, 2), (1, 3)]表示第一维取索引0到1，第二维取索引1到2</param>
        /// <returns>切片后的新数组</returns>
        /// <exception cref="ArgumentNullException">当src为null或ranges为null时</exception>
        /// <exception cref="ArgumentException">当切片范围数量与数组维度不匹配时</exception>
        /// <exception cref="ArgumentOutOfRangeException">当切片范围超出数组范围时</exception>
        public static Array Slice(Array src, params (int start, int end)[] ranges)
        {
            // 检查参数是否为null
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(ranges, nameof(ranges));

            if (ranges.Length != src.Rank)
            {
                throw new ArgumentException($"切片范围数量({ranges.Length})与数组维度({src.Rank})不匹配");
            }

            // 计算新数组的形状
            var newShape = new int[src.Rank];
            var startIndices = new int[src.Rank];

            for (int i = 0; i < src.Rank; i++)
            {
                int dimSize = src.GetLength(i);
                int start = ranges[i].start;
                int end = ranges[i].end;

                // 处理负数索引
                if (start < 0) start = dimSize + start;
                // Negative values count back from the end of the dimension: with length 5, start
                // -2 becomes 3 and end -1 becomes 4, a one-element range. The checks below use the
                // adjusted values, but their messages quote the values passed in.
                if (end < 0) end = dimSize + end;

                // 检查索引范围
                if (start < 0 || start >= dimSize)
                {
                    throw new ArgumentOutOfRangeException($"维度{i}的起始索引超出范围: {ranges[i].start}");
                }

                // end is exclusive, so it may equal the dimension length, while start must lie
                // inside the dimension.
                if (end < 0 || end > dimSize)
                {
                    throw new ArgumentOutOfRangeException($"维度{i}的结束索引超出范围: {ranges[i].end}");
                }

                // start must be strictly below end, so an empty range throws instead of producing
                // a zero-length dimension.
                if (start >= end)
                {
                    throw new ArgumentException($"维度{i}的起始索引({start})必须小于结束索引({end})");
                }

                // On a [3,4] array with ranges (0,2) and (1,3), newShape becomes [2,2] and
                // startIndices [0,1], so result [1,0] is read from source [1,1].
                newShape[i] = end - start;
                startIndices[i] = start;
            }

            // 创建新数组，使用与源数组相同的元素类型
            Array result = Array.CreateInstance(src.GetType().GetElementType() ?? throw new ArgumentException("无法确定源数组的元素类型"), newShape);

            // 复制数据
            var indices = new int[src.Rank];
            // indices is scratch space shared by every recursion level and starts at all zeros.
            CopySliceRecursive(src, result, startIndices, newShape, indices, 0);

            return result;
        }

        /// <summary>
        /// 对数组进行转置操作
        /// </summary>
        /// <param name="src">要转置的源数组</param>
        /// <param name="order">维度顺序，例如：[1,0]表示交换第0维和第1维</param>
        /// <returns>转置后的新数组</returns>
        /// <exception cref="ArgumentNullException">当src为null时</exception>
        /// <exception cref="ArgumentException">当维度顺序不合法时</exception>
        public static Array Transpose(Array src, int[] order = null)
        {
            ThrowIfNull(src, nameof(src));

            int rank = src.Rank;

            // 如果未指定转置顺序，则默认为反转所有维度（等同于numpy的np.transpose()）
            if (order == null)
            {
                // The default order reverses all dimensions, so a [2,3,4] array becomes [4,3,2].
                order = Enumerable.Range(0, rank).Reverse().ToArray();
            }

            if (order.Length != rank)
            {
                throw new ArgumentException($"维度顺序数量({order.Length})必须等于数组维度({rank})");
            }

            // 检查维度顺序的合法性：必须是0到rank-1的一个排列
            var sortedOrder = order.OrderBy(x => x).ToArray();
            // Comparing the sorted order with 0 to rank - 1 catches both duplicates and
            // out-of-range values: [0,0] sorts to [0,0] and fails at position 1, and [0,2] on rank
            // 2 fails the same way.
            for (int i = 0; i < rank; i++)
            {
                if (sortedOrder[i] != i)
                {
                    throw new ArgumentException($"维度顺序必须是0到{rank - 1}的排列");
                }
            }

            // 计算新数组的形状
            var newShape = new int[rank];
            for (int i = 0; i < rank; i++)
            {
                // Result dimension d takes the length of source dimension order[d].
                newShape[i] = src.GetLength(order[i]);
            }

            // 创建新数组，使用与源数组相同的元素类型
            Array result = Array.CreateInstance(src.GetType().GetElementType() ?? throw new ArgumentException("无法确定源数组的元素类型"), newShape);

            // 复制数据
            int totalLength = GetLength(src);
            // The two index buffers are allocated once and overwritten for every element.
            var srcIndices = new int[rank];
            var dstIndices = new int[rank];

            for (int i = 0; i < totalLength; i++)
            {
                // 计算源数组的多维索引
                int remaining = i;
                for (int d = rank - 1; d >= 0; d--)
                {
                    srcIndices[d] = remaining % src.GetLength(d);
                    remaining /= src.GetLength(d);
                }

                // 根据转置顺序计算目标数组的索引
                for (int d = 0; d < rank; d++)
                {
                    // Destination coordinate d is the source coordinate of dimension order[d]:
                    // source [1,2,3] lands at [3,2,1] under order [2,1,0], and at [2,1,3] under
                    // order [1,0,2].
                    dstIndices[d] = srcIndices[order[d]];
                }

                // 读取源数据并复制到目标位置
                var value = src.GetValue(srcIndices);
                result.SetValue(value, dstIndices);
            }

            return result;
        }

        /// <summary>
        /// 填充整个数组
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="dst">目标数组</param>
        /// <param name="value">要填充的值</param>
        /// <exception cref="ArgumentNullException">当dst为null时</exception>
        public static void Fill<T>(Array dst, T value)
        {
            ThrowIfNull(dst, nameof(dst));

            // Each Write recomputes coordinates and range-checks i; the check always passes here
            // because i stays below totalLength.
            int totalLength = GetLength(dst);
            for (int i = 0; i < totalLength; i++)
            {
                Write(dst, value, i);
            }
        }

        /// <summary>
        /// 填充指定范围内的数组元素
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="dst">目标数组</param>
        /// <param name="value">要填充的值</param>
        /// <param name="startLinearIndex">起始线性索引</param>
        /// <param name="count">填充元素数量</param>
        /// <exception cref="ArgumentNullException">当dst为null时</exception>
        /// <exception cref="ArgumentOutOfRangeException">当索引范围无效时</exception>
        public static void Fill<T>(Array dst, T value, int startLinearIndex, int count)
        {
            ThrowIfNull(dst, nameof(dst));

            int totalLength = GetLength(dst);
            if (startLinearIndex < 0 || startLinearIndex >= totalLength)
            {
                throw new ArgumentOutOfRangeException(nameof(startLinearIndex));
            }

            // count 0 is accepted, but startLinearIndex must still name an existing element.
            // Example with length 6: start 4 and count 2 fill positions 4 and 5, while count 3 is
            // rejected.
            if (count < 0 || startLinearIndex + count > totalLength)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            for (int i = 0; i < count; i++)
            {
                Write(dst, value, startLinearIndex + i);
            }
        }

        /// <summary>
        /// 复制连接数组的数据
        /// </summary>
        /// <param name="src">源数组</param>
        /// <param name="dst">目标数组</param>
        /// <param name="axis">连接轴</param>
        /// <param name="offset">偏移量</param>
        /// <param name="indices">当前索引数组</param>
        private static void CopyConcatenatedArray(Array src, Array dst, int axis, int offset, int[] indices)
        {
            // 计算源数组的总元素数
            int totalLength = GetLength(src);

            // 计算源数组的维度
            int rank = src.Rank;
            // The caller's indices buffer is reused for every element: it is filled with source
            // coordinates, its axis entry is shifted by offset for the write, then restored. A
            // second [4,3] array at offset 2 on axis 0 sends its [0,1] to result [2,1].
            var dimensions = new int[rank];
            for (int d = 0; d < rank; d++)
            {
                dimensions[d] = src.GetLength(d);
            }

            // 遍历源数组的每个元素
            for (int i = 0; i < totalLength; i++)
            {
                // 计算源数组的多维索引
                int remaining = i;
                // Row-major decomposition over this source's own shape, in the same order as
                // GetIndicesFromLinearIndex.
                for (int d = rank - 1; d >= 0; d--)
                {
                    indices[d] = remaining % dimensions[d];
                    remaining /= dimensions[d];
                }

                // 计算目标数组的索引
                int dstIndex = indices[axis] + offset;

                // 读取源数据并复制到目标位置
                var value = src.GetValue(indices);

                // 保存当前指定轴的索引位置
                int savedIndex = indices[axis];
                // 临时修改指定轴的索引值
                indices[axis] = dstIndex;

                // 写入目标数组
                dst.SetValue(value, indices);

                // 恢复指定轴的索引值
                indices[axis] = savedIndex;
            }
        }

        /// <summary>
        /// 连接（拼接）多个数组
        /// </summary>
        /// <param name="arrays">要连接的数组列表</param>
        /// <param name="axis">连接的轴，默认为0（第一个维度）</param>
        /// <returns>连接后的新数组</returns>
        /// <exception cref="ArgumentNullException">当arrays为null或包含null元素时</exception>
        /// <exception cref="ArgumentException">
        /// 当arrays为空时
        /// 或当arrays中的数组元素类型不一致时
        /// 或当arrays中的数组形状在非连接轴上不一致时
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// 当axis不在[0, rank-1]范围内时
        /// </exception>
        public static Array Concatenate(Array[] arrays, int axis = 0)
        {
            ThrowIfNull(arrays, nameof(arrays));

            if (arrays.Length == 0)
            {
                throw new ArgumentException("数组列表不能为空");
            }

            // Only the first array's rank bounds axis; every later array must match that rank,
            // element type and every length except the one on axis.
            ThrowIfNull(arrays[0], "arrays[0]");

            // 检查第一个数组的维度
            int rank = arrays[0].Rank;
            if (axis < 0 || axis >= rank)
            {
                throw new ArgumentOutOfRangeException(nameof(axis), $"轴{axis}超出了数组维度范围[0, {rank - 1}]");
            }

            // 获取第一个数组的元素类型
            var elementType = arrays[0].GetType().GetElementType() ?? throw new ArgumentException("无法确定数组的元素类型");

            // 计算第一个数组的形状
            var firstShape = GetShape(arrays[0]);

            // 检查所有数组的维度和类型
            for (int i = 1; i < arrays.Length; i++)
            {
                ThrowIfNull(arrays[i], $"arrays[{i}]");

                if (arrays[i].Rank != rank)
                {
                    throw new ArgumentException($"数组{i}的维度({arrays[i].Rank})与第一个数组的维度({rank})不匹配");
                }

                var currentElementType = arrays[i].GetType().GetElementType() ?? throw new ArgumentException($"无法确定数组{i}的元素类型");
                // Element types must be identical, so an int[] and a long[] are never combined.
                if (currentElementType != elementType)
                {
                    throw new ArgumentException($"数组{i}的元素类型({currentElementType})与第一个数组的元素类型({elementType})不匹配");
                }

                // 检查除axis外的所有维度的大小是否一致
                var currentShape = GetShape(arrays[i]);
                for (int j = 0; j < rank; j++)
                {
                    if (j != axis && currentShape[j] != firstShape[j])
                    {
                        throw new ArgumentException($"数组{i}在维度{j}的长度({currentShape[j]})与第一个数组的长度({firstShape[j]})不匹配");
                    }
                }
            }

            // 计算连接后的形状
            var resultShape = new int[rank];
            // The result shape starts as a copy of the first shape, and each later array adds its
            // axis length: [2,3] and [4,3] on axis 0 give [6,3]. On axis 1 the same pair is
            // rejected because dimension 0 differs, 2 against 4.
            Array.Copy(firstShape, resultShape, rank);

            // 计算连接轴上的总长度
            for (int i = 1; i < arrays.Length; i++)
            {
                resultShape[axis] += GetShape(arrays[i])[axis];
            }

            // 创建结果数组
            var result = Array.CreateInstance(elementType, resultShape);

            // 复制数据
            var indices = new int[rank];
            // offset is the running start position on axis, so in the example above the second
            // array's row 0 lands at result row 2. A one-array input returns a copy with the same
            // shape.
            int offset = 0;

            foreach (var array in arrays)
            {
                CopyConcatenatedArray(array, result, axis, offset, indices);
                offset += array.GetLength(axis);
            }

            return result;
        }

        /// <summary>
        /// 将数组沿指定轴分割为多个子数组
        /// </summary>
        /// <param name="src">要分割的源数组</param>
        /// <param name="indicesOrSections">分割点索引数组或分割份数</param>
        /// <param name="axis">分割的轴，默认为0（第一个维度）</param>
        /// <returns>分割后的子数组列表</returns>
        /// <exception cref="ArgumentNullException">当src为null时</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// 当axis不在[0, rank-1]范围内时
        /// </exception>
        /// <exception cref="ArgumentException">
        /// 当无法按指定方式分割数组时
        /// </exception>
        public static Array[] Split(Array src, int[] indicesOrSections, int axis = 0)
        {
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(indicesOrSections, nameof(indicesOrSections));

            int rank = src.Rank;

            // 检查轴是否有效
            if (axis < 0 || axis >= rank)
            {
                throw new ArgumentOutOfRangeException(nameof(axis), $"轴{axis}超出了数组维度范围[0, {rank - 1}]");
            }

            // 获取源数组的元素类型
            var elementType = src.GetType().GetElementType() ?? throw new ArgumentException("无法确定源数组的元素类型");

            // 获取指定轴的长度
            int axisLength = src.GetLength(axis);

            // 计算分割点
            var splitPoints = new List<int>();

            // A single positive value is always read as a section count, never as one split index:
            // [3] on axis length 6 means three equal parts, not a cut at 3. Any other input,
            // including an empty array, is read as split indices.
            if (indicesOrSections.Length == 1 && indicesOrSections[0] > 0)
            {
                // 分割为相等的份数
                int sections = indicesOrSections[0];
                // Sections must divide the axis length exactly: length 6 with 4 sections fails
                // because 6 % 4 = 2, while 6 with 3 gives chunkSize 2 and split points 2 and 4.
                if (axisLength % sections != 0)
                {
                    throw new ArgumentException($"轴{axis}的长度{axisLength}不能被{sections}等分");
                }

                int chunkSize = axisLength / sections;
                for (int i = 1; i < sections; i++)
                {
                    splitPoints.Add(i * chunkSize);
                }
            }
            else
            {
                // 按索引分割
                int previousIndex = 0;
                // Indices are sorted first, then each must be strictly above the previous one,
                // starting from 0, and below the axis length, so 0, duplicates and the axis length
                // itself are rejected. A single value of 0 or less ends up here and fails the same
                // check.
                foreach (var index in indicesOrSections.OrderBy(x => x))
                {
                    if (index <= previousIndex || index >= axisLength)
                    {
                        throw new ArgumentOutOfRangeException(nameof(indicesOrSections), $"分割点{index}必须在(0, {axisLength})范围内且递增");
                    }
                    splitPoints.Add(index);
                    previousIndex = index;
                }
            }

            // 添加最后一个分割点（数组的末尾）
            splitPoints.Add(axisLength);

            // 分割数组
            var resultArrays = new List<Array>();
            // Each split point ends one piece and starts the next: points 2, 5 and 6 on length 6
            // give pieces [0,2), [2,5) and [5,6). An empty indicesOrSections leaves only the final
            // point, so the result is one copy of the whole array.
            int start = 0;

            foreach (var end in splitPoints)
            {
                // Zero-width pieces are dropped instead of being created with a 0 length on axis.
                if (start == end)
                {
                    // 空数组，跳过
                    continue;
                }

                // 计算子数组的形状
                var subShape = GetShape(src);
                // GetShape returns a new array, so overwriting the axis length leaves src
                // untouched.
                subShape[axis] = end - start; // 修改指定轴的长度

                // 创建子数组
                var subArray = Array.CreateInstance(elementType, subShape);

                // 复制数据
                int totalLength = GetLength(subArray);
                var srcIndices = new int[rank];
                var dstIndices = new int[rank];

                for (int i = 0; i < totalLength; i++)
                {
                    // 计算子数组的多维索引
                    int remaining = i;
                    for (int d = rank - 1; d >= 0; d--)
                    {
                        dstIndices[d] = remaining % subArray.GetLength(d);
                        remaining /= subArray.GetLength(d);
                    }

                    // 计算源数组的对应索引
                    Array.Copy(dstIndices, srcIndices, rank);
                    // Sub-array coordinates equal the source coordinates except along axis, which
                    // is shifted by the piece's start.
                    srcIndices[axis] += start;

                    // 读取源数据并复制到子数组
                    var value = src.GetValue(srcIndices);
                    subArray.SetValue(value, dstIndices);
                }

                resultArrays.Add(subArray);
                start = end;
            }

            return resultArrays.ToArray();
        }

        /// <summary>
        /// 计算数组所有元素的和
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="src">源数组</param>
        /// <returns>所有元素的和</returns>
        /// <exception cref="ArgumentNullException">当src为null时</exception>
        public static T Sum<T>(Array src) where T : struct
        {
            ThrowIfNull(src, nameof(src));

            // The accumulator is dynamic, so + binds at runtime to T's own addition; a T without
            // such an operator fails at runtime, not at compile time. An empty array returns
            // default(T).
            dynamic sum = default(T);
            int totalLength = GetLength(src);

            for (int i = 0; i < totalLength; i++)
            {
                // Read casts each element to T, so T must match the array's element type exactly.
                T value = Read<T>(src, i);
                sum += value;
            }

            return sum;
        }

        /// <summary>
        /// 计算数组所有元素的平均值
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="src">源数组</param>
        /// <returns>平均值</returns>
        /// <exception cref="ArgumentNullException">当src为null时</exception>
        /// <exception cref="InvalidOperationException">当src为空数组时</exception>
        public static double Average<T>(Array src) where T : struct
        {
            ThrowIfNull(src, nameof(src));

            dynamic sum = default(T);
            int totalLength = GetLength(src);

            // The emptiness check runs before any element is read. Summing uses T's own arithmetic
            // and converts to double only at the end: int values 1, 2 and 2 sum to 5, giving 5.0 /
            // 3.
            if (totalLength == 0)
            {
                throw new InvalidOperationException("不能计算空数组的平均值");
            }

            for (int i = 0; i < totalLength; i++)
            {
                T value = Read<T>(src, i);
                sum += value;
            }

            return (double)sum / totalLength;
        }

        /// <summary>
        /// 返回数组中的最大元素
        /// </summary>
        /// <typeparam name="T">数组元素类型（必须实现IComparable）</typeparam>
        /// <param name="src">源数组</param>
        /// <returns>最大元素</returns>
        /// <exception cref="ArgumentNullException">当src为null时</exception>
        /// <exception cref="InvalidOperationException">当src为空数组时</exception>
        public static T Max<T>(Array src) where T : IComparable<T>
        {
            ThrowIfNull(src, nameof(src));

            int totalLength = GetLength(src);
            if (totalLength == 0)
            {
                throw new InvalidOperationException("不能查找空数组的最大值");
            }

            // The first element seeds the result, and only strictly greater values replace it, so
            // on ties the earliest element in row-major order is kept.
            T maxValue = Read<T>(src, 0);

            for (int i = 1; i < totalLength; i++)
            {
                T currentValue = Read<T>(src, i);
                if (currentValue.CompareTo(maxValue) > 0)
                {
                    maxValue = currentValue;
                }
            }

            return maxValue;
        }

        /// <summary>
        /// 返回数组中的最小元素
        /// </summary>
        /// <typeparam name="T">数组元素类型（必须实现IComparable）</typeparam>
        /// <param name="src">源数组</param>
        /// <returns>最小元素</returns>
        /// <exception cref="ArgumentNullException">当src为null时</exception>
        /// <exception cref="InvalidOperationException">当src为空数组时</exception>
        public static T Min<T>(Array src) where T : IComparable<T>
        {
            ThrowIfNull(src, nameof(src));

            int totalLength = GetLength(src);
            if (totalLength == 0)
            {
                throw new InvalidOperationException("不能查找空数组的最小值");
            }

            // Mirrors Max: the first element seeds the result and only strictly smaller values
            // replace it, keeping the earliest of equal minima.
            T minValue = Read<T>(src, 0);

            for (int i = 1; i < totalLength; i++)
            {
                T currentValue = Read<T>(src, i);
                if (currentValue.CompareTo(minValue) < 0)
                {
                    minValue = currentValue;
                }
            }

            return minValue;
        }

        /// <summary>
        /// 返回满足条件的数组元素的索引
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="src">源数组</param>
        /// <param name="predicate">条件表达式</param>
        /// <returns>满足条件的索引数组</returns>
        /// <exception cref="ArgumentNullException">当src或predicate为null时</exception>
        public static IEnumerable<int> Where<T>(Array src, Func<T, bool> predicate)
        {
            // As an iterator method, nothing runs until enumeration begins, including both null
            // checks. Each enumeration rescans the array and sees its current contents, and the
            // yielded values are linear indices in row-major order.
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(predicate, nameof(predicate));

            int totalLength = GetLength(src);

            for (int i = 0; i < totalLength; i++)
            {
                T value = Read<T>(src, i);
                if (predicate(value))
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// 获取数组中第一个等于指定值的元素的索引
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="src">源数组</param>
        /// <param name="value">要查找的值</param>
        /// <returns>第一个匹配元素的索引，如果未找到则返回-1</returns>
        public static int FindFirst<T>(Array src, T value)
        {
            ThrowIfNull(src, nameof(src));

            int totalLength = GetLength(src);

            for (int i = 0; i < totalLength; i++)
            {
                T currentValue = Read<T>(src, i);
                // EqualityComparer<T>.Default handles null elements and uses IEquatable<T> when T
                // implements it; the result is a linear index, or -1 when nothing matches.
                if (EqualityComparer<T>.Default.Equals(currentValue, value))
                {
                    return i;
                }
            }

            return -1; // 未找到
        }

        /// <summary>
        /// 转换数组元素类型
        /// </summary>
        /// <typeparam name="TFrom">源元素类型</typeparam>
        /// <typeparam name="TTo">目标元素类型</typeparam>
        /// <param name="src">源数组</param>
        /// <param name="converter">类型转换委托</param>
        /// <returns>转换后的数组</returns>
        /// <exception cref="ArgumentNullException">当src或converter为null时</exception>
        public static Array Convert<TFrom, TTo>(Array src, Func<TFrom, TTo> converter)
        {
            ThrowIfNull(src, nameof(src));
            ThrowIfNull(converter, nameof(converter));

            // 获取源数组的形状
            var shape = GetShape(src);

            // 创建目标数组
            Array result = Array.CreateInstance(typeof(TTo), shape);

            // 转换并复制数据
            int totalLength = GetLength(src);
            // The result has the source shape but element type TTo; element i is cast to TFrom,
            // converted and written at the same linear index i, so positions correspond one to
            // one.
            for (int i = 0; i < totalLength; i++)
            {
                TFrom sourceValue = Read<TFrom>(src, i);
                TTo convertedValue = converter(sourceValue);
                Write(result, convertedValue, i);
            }

            return result;
        }

        /// <summary>
        /// 将数组转换为字节数组
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="src">源数组</param>
        /// <returns>包含数组数据的字节数组</returns>
        /// <exception cref="ArgumentNullException">当src为null时</exception>
        public static byte[] ToBytes<T>(Array src) where T : unmanaged
        {
            ThrowIfNull(src, nameof(src));

            // 获取元素大小
            int elementSize = Unsafe.SizeOf<T>();
            // Byte length is the element count times Unsafe.SizeOf<T>, so a 2x3 int array gives 24
            // bytes.
            int totalLength = GetLength(src);

            // 创建字节数组
            byte[] bytes = new byte[totalLength * elementSize];

            // 如果是线性数组，直接复制
            if (src is T[] linearArray)
            {
                // A one-dimensional T[] is copied in one block through a byte view of its memory;
                // arrays of any other shape take the per-element path.
                MemoryMarshal.AsBytes(linearArray.AsSpan()).CopyTo(bytes);
            }
            else
            {
                // 复制数据
                for (int i = 0; i < totalLength; i++)
                {
                    // Element i goes to byte offset i * elementSize, so the bytes follow row-major
                    // order: element [1,0] of a 2x3 int array is linear 3 and fills bytes 12 to
                    // 15. Both paths copy T's in-memory layout, so the byte order is that of the
                    // running machine.
                    T value = Read<T>(src, i);
                    byte[] elementBytes = GetBytes(value);
                    Array.Copy(elementBytes, 0, bytes, i * elementSize, elementSize);
                }
            }

            return bytes;
        }

        /// <summary>
        /// 从字节数组创建数组
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="bytes">源字节数组</param>
        /// <param name="shape">数组形状</param>
        /// <returns>创建的数组</returns>
        /// <exception cref="ArgumentNullException">当bytes为null或shape为null时</exception>
        /// <exception cref="ArgumentException">当形状为空或字节数组长度不匹配时</exception>
        /// <exception cref="ArgumentOutOfRangeException">当形状中的维度长度小于等于0时</exception>
        public static Array FromBytes<T>(byte[] bytes, params int[] shape) where T : unmanaged
        {
            // 检查参数是否为null
            ThrowIfNull(bytes, nameof(bytes));
            ThrowIfNull(shape, nameof(shape));

            if (shape.Length == 0)
            {
                throw new ArgumentException("形状不能为空");
            }

            // 检查形状是否有效
            for (int i = 0; i < shape.Length; i++)
            {
                if (shape[i] <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(shape), $"维度{i}的长度必须大于0");
                }
            }

            // 计算预期的字节数
            int elementSize = Unsafe.SizeOf<T>();
            int totalElements = 1;
            for (int i = 0; i < shape.Length; i++)
            {
                totalElements *= shape[i];
            }

            // The byte count must match exactly: shape [2,3] of int needs 24 bytes, and 23 or 25
            // are rejected.
            if (bytes.Length != totalElements * elementSize)
            {
                throw new ArgumentException($"字节数组长度({bytes.Length})与预期长度({totalElements * elementSize})不匹配");
            }

            // 创建数组
            Array result = Array.CreateInstance(typeof(T), shape);

            // 如果是线性数组，直接复制
            if (result is T[] linearArray)
            {
                // A single-entry shape yields a T[], which takes the block-copy path; higher ranks
                // decode each element from its own slice of bytes.
                bytes.AsSpan().CopyTo(MemoryMarshal.AsBytes(linearArray.AsSpan()));
            }
            else
            {
                // 复制数据
                for (int i = 0; i < totalElements; i++)
                {
                    // Element i is read from offset i * elementSize and written at linear index i,
                    // the same order ToBytes produces, so ToBytes followed by FromBytes with the
                    // same T and shape restores the values.
                    byte[] elementBytes = new byte[elementSize];
                    Array.Copy(bytes, i * elementSize, elementBytes, 0, elementSize);
                    T value = FromBytes<T>(elementBytes);
                    Write(result, value, i);
                }
            }

            return result;
        }

        /// <summary>
        /// 深度复制数组
        /// </summary>
        /// <param name="src">源数组</param>
        /// <returns>包含源数组数据的新数组</returns>
        /// <exception cref="ArgumentNullException">当src为null时</exception>
        public static Array Clone(Array src)
        {
            ThrowIfNull(src, nameof(src));

            // 获取源数组的元素类型
            var elementType = src.GetType().GetElementType();
            if (elementType == null)
            {
                throw new ArgumentException("无法确定源数组的元素类型");
            }

            // 获取源数组的形状
            var shape = GetShape(src);

            // 创建新数组
            Array result = Array.CreateInstance(elementType, shape);

            // 复制数据
            int totalLength = GetLength(src);
            // The result has the source's shape and element type, values are copied in linear
            // order, and both sets of coordinates are recomputed for every element; for
            // reference-type elements GetValue yields the reference itself.
            for (int i = 0; i < totalLength; i++)
            {
                var value = src.GetValue(GetIndicesFromLinearIndex(src, i));
                result.SetValue(value, GetIndicesFromLinearIndex(result, i));
            }

            return result;
        }

        /// <summary>
        /// 深度复制一个数组的全部或部分数据
        /// </summary>
        /// <param name="source">源数组</param>
        /// <param name="destination">目标数组</param>
        /// <param name="srcStart">源数组的起始线性索引</param>
        /// <param name="dstStart">目标数组的起始线性索引</param>
        /// <param name="length">要复制的元素数量</param>
        /// <exception cref="ArgumentNullException">当source或destination为null时</exception>
        /// <exception cref="ArgumentOutOfRangeException">当起始索引或长度无效时</exception>
        public static void Copy(Array source, Array destination, int srcStart, int dstStart, int length)
        {
            ThrowIfNull(source, nameof(source));
            ThrowIfNull(destination, nameof(destination));

            int sourceLength = GetLength(source);
            int destLength = GetLength(destination);

            // 检查索引范围
            if (srcStart < 0 || srcStart >= sourceLength)
            {
                throw new ArgumentOutOfRangeException(nameof(srcStart));
            }

            if (dstStart < 0 || dstStart >= destLength)
            {
                throw new ArgumentOutOfRangeException(nameof(dstStart));
            }

            // Ranges are linear and independent of shape, so a [2,3] source can feed a [6]
            // destination. length 0 is allowed, but both start indices must still name existing
            // elements.
            if (length < 0 || srcStart + length > sourceLength || dstStart + length > destLength)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            // 复制数据
            for (int i = 0; i < length; i++)
            {
                // Elements are copied from the lowest linear index upward, one GetValue and
                // SetValue per element.
                var value = source.GetValue(GetIndicesFromLinearIndex(source, srcStart + i));
                destination.SetValue(value, GetIndicesFromLinearIndex(destination, dstStart + i));
            }
        }

        /// <summary>
        /// 生成等差数列
        /// </summary>
        /// <typeparam name="T">数组元素类型</typeparam>
        /// <param name="start">序列的起始值</param>
        /// <param name="stop">序列的结束值（不包含）</param>
        /// <param name="step">序列的间隔</param>
        /// <returns>生成的等差数列数组，若不匹配条件，则返回空数组</returns>
        /// <exception cref="ArgumentException">当步长不合法时</exception>
        /// <remarks>
        /// 警告：在处理浮点数类型时，可能会出现精度问题。
        /// </remarks>
        public static T[] Arange<T>(T start, T stop, T step) where T : struct
        {
            // All arithmetic below is dynamic and binds at runtime to T's own operators and
            // comparisons.
            dynamic startVal = start;
            dynamic stopVal = stop;
            dynamic stepVal = step;

            // 检查步长是否为零
            if (stepVal == 0)
            {
                throw new ArgumentException("步长不能为0");
            }

            // The count is the ceiling of (stop - start) / step in double: start 0, stop 10 and
            // step 3 give 3.33, rounded up to 4 values 0, 3, 6, 9; start 10, stop 0 and step -3
            // give 10, 7, 4, 1.
            int size = (int)Math.Ceiling((double)(stopVal - startVal) / stepVal);

            // A step pointing away from stop makes size zero or negative, which returns an empty
            // array rather than throwing.
            if (size <= 0)
            {
                return Array.Empty<T>();
            }

            T[] result = new T[size];
            dynamic current = startVal;

            for (int i = 0; i < size; i++)
            {
                result[i] = current;
                // Each value adds step to the one before it, so with floating types rounding error
                // builds up along the sequence.
                current += stepVal;
            }

            return result;
        }

        /// <summary>
        /// 生成指定数量的等间隔数字序列
        /// </summary>
        /// <typeparam name="T">数字类型（如int、float、double等）</typeparam>
        /// <param name="start">序列的起始值</param>
        /// <param name="stop">序列的结束值（根据endpoint参数决定是否包含）</param>
        /// <param name="num">要生成的样本数量，必须大于0</param>
        /// <param name="endpoint">是否包含结束值，true包含（默认），false不包含</param>
        /// <returns>包含等间隔数字的数组，若num小于等于0则返回空数组</returns>
        public static T[] Linspace<T>(T start, T stop, int num, bool endpoint = true) where T : struct
        {
            // 检查数量是否有效
            if (num <= 0)
            {
                // A non-positive num returns an empty array rather than throwing.
                return Array.Empty<T>();
            }

            // 动态处理泛型类型运算
            dynamic startVal = start;
            dynamic stopVal = stop;

            // 计算间隔
            int divisor = endpoint ? num - 1 : num;
            T[] result = new T[num];

            // 处理特殊情况
            if (num == 1)
            {
                // With a single sample and endpoint true the divisor would be 0, so the value is
                // returned directly: stop when endpoint is true, start otherwise.
                result[0] = endpoint ? stop : start;
                return result;
            }

            // divisor is num - 1 with the endpoint and num without: start 0.0, stop 10.0 and num 5
            // give step 2.5 and 0, 2.5, 5, 7.5, 10 with the endpoint, or step 2 and 0, 2, 4, 6, 8
            // without.
            dynamic step = (stopVal - startVal) / divisor;

            // 生成序列
            for (int i = 0; i < num; i++)
            {
                // Each value is computed from start rather than by adding to the one before, so
                // rounding error does not build up along the sequence.
                result[i] = startVal + (i * step);
            }

            return result;
        }

        /// <summary>
        /// 将单个值转换为字节数组
        /// </summary>
        /// <typeparam name="T">值类型</typeparam>
        /// <param name="value">要转换的值</param>
        /// <returns>包含值数据的字节数组</returns>
        private static byte[] GetBytes<T>(T value) where T : unmanaged
        {
            // The buffer is exactly Unsafe.SizeOf<T> bytes, and MemoryMarshal.Write copies the
            // value's raw memory, padding included, in machine byte order.
            var bytes = new byte[Unsafe.SizeOf<T>()];
            // 按值在内存中的布局写入，与一维数组的整块复制一致
            MemoryMarshal.Write(bytes, in value);
            return bytes;
        }

        /// <summary>
        /// 从字节数组中获取值
        /// </summary>
        /// <typeparam name="T">值类型</typeparam>
        /// <param name="bytes">包含值数据的字节数组</param>
        /// <returns>转换后的值</returns>
        private static T FromBytes<T>(byte[] bytes) where T : unmanaged
        {
            int size = Unsafe.SizeOf<T>();
            // The length must equal T's size exactly; MemoryMarshal.Read then reinterprets the
            // bytes in machine order, the reverse of GetBytes.
            if (bytes.Length != size)
            {
                throw new ArgumentException($"字节数组长度({bytes.Length})与类型大小({size})不匹配");
            }

            return MemoryMarshal.Read<T>(bytes);
        }
        #endregion
    }
}
