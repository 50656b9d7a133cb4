/*
 * Base for commands: a caller stores an object in Data, then calls Run, which each subclass
 * implements and which can read Data.
 */
using System;

namespace JALNENIA
{
    /// <summary>
    /// 命令操作处理
    /// </summary>
    public abstract class LZCommand : ILZCommand
    {
        private Object _data = null;

        /// <summary>
        /// 数据传入属性
        /// </summary>
        public Object Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        public abstract void Run();
    }
}
