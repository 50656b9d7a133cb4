namespace JALNENIA
{
    /// <summary>
    /// 审核接口
    /// </summary>
    public interface IDMNAudit
    {
        /// <summary>
        /// 审核状态
        /// </summary>
        string State { get; set; }
    }
}
