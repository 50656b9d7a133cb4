using System;

namespace JALNENIA
{
    /// <summary>
    /// 审核条件传入参数
    /// </summary>
    public class AuditEventArgs : EventArgs
    {
        private string _state;

        /// <summary>
        /// 审核条件传入参数
        /// </summary>
        public AuditEventArgs()
            : this("0")
        { }

        /// <summary>
        /// 审核条件传入参数
        /// </summary>
        /// <param name="state"></param>
        public AuditEventArgs(string state)
        {
            // Stored as given with no checks, so null or empty is kept as is.
            _state = state;
        }

        /// <summary>
        /// 审核状态
        /// </summary>
        public string State
        {
            get
            {
                return _state;
            }
        }
    }
}
