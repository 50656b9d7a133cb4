using System;

namespace JALNENIA
{
    /// <summary>
    /// 执行命令操作
    /// </summary>
    public interface ILZCommand
    {
        /// <summary>
        /// 数据传入属性
        /// </summary>
        Object Data { get; set; }

        /// <summary>
        /// 执行操作
        /// </summary>
        void Run();
    }
}
