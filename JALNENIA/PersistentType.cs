namespace JALNENIA
{
    /// <summary>
    /// 持久化类型
    /// </summary>
    public enum PersistentType : int
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 加载
        /// </summary>
        Load = 0x01,
        /// <summary>
        /// 保存
        /// </summary>
        Save = 0x02,
        /// <summary>
        /// 加载并保存
        /// </summary>
        LoadAndSave = 0x03
    }
}
