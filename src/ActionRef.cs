namespace ValdaDor.ArrayUtils
{
    /// <summary>
    /// 以引用方式接收元素的操作委托，可在操作中修改元素
    /// </summary>
    /// <typeparam name="T">元素类型</typeparam>
    /// <param name="item">按引用传递的元素</param>
    public delegate void ActionRef<T>(ref T item);
}
