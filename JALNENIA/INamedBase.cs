namespace JALNENIA
{
    /// <summary>
    /// 代码和名称对象接口
    /// </summary>
    public interface INamedBase
    {
        /// <summary>
        /// 编码
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        string Comment { get; set; }


    }
}
