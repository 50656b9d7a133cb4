namespace JALNENIA
{
    /// <summary>
    /// 审核状态改变处理器
    /// </summary>
    public delegate void AuditChangedHandler(object sender, AuditEventArgs e);
}
