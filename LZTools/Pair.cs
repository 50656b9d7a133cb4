namespace LZTools.Dal
{
    /// <summary>
    /// SQL参数：参数名和参数值
    /// </summary>
    public class Pair
    {
        /// <summary>
        /// SQL参数
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="value">参数值，null作为数据库的NULL</param>
        public Pair(string name, object value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// 参数名
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 参数值
        /// </summary>
        public object Value { get; private set; }
    }
}
