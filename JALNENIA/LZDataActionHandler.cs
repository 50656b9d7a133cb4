namespace JALNENIA
{
    /// <summary>
    /// 数据操作类型改变处理器
    /// </summary>
    public delegate void DataActionChangedHandler(object sender, DataActionEventArgs e);
}
