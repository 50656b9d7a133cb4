namespace JALNENIA
{
    /// <summary>
    /// 数据操作方式
    /// </summary>
    public enum LZDataAction
    {
        /// <summary>
        /// 添加
        /// </summary>
        Add,

        /// <summary>
        /// 编辑
        /// </summary>
        Edit,

        /// <summary>
        /// 查看
        /// </summary>
        View,

        /// <summary>
        /// 删除
        /// </summary>
        Delete,

        /// <summary>
        /// 审核
        /// </summary>
        Audit,

        /// <summary>
        /// 打印
        /// </summary>
        Print
    }
}
