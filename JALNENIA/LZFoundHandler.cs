namespace JALNENIA
{
    /// <summary>
    /// 搜索结果处理器
    /// </summary>
    public delegate void FoundChangedHandler(object sender, FoundEventArgs e);
}
