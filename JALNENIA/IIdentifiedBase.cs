namespace JALNENIA
{
    /// <summary>
    /// 标识符接口
    /// </summary>
    public interface IIdentifiedBase : IModel
    {
        /// <summary>
        /// Id
        /// </summary>
        string Id { get; set; }
    }
}
