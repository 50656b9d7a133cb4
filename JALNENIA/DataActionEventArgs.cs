/*
 * Carries an LZDataAction as event data for DataActionChangedHandler; the value is set once by the
 * constructor and read through Action.
 */
using System;

namespace JALNENIA
{
    /// <summary>
    /// 数据操作类型改变传入参数 
    /// </summary>
    public class DataActionEventArgs : EventArgs
    {
        /// <summary>
        /// Has no setter, so handlers all see the action passed at construction.
        /// </summary>
        private LZDataAction _action;

        /// <summary>
        /// 数据操作类型改变传入参数 
        /// </summary>
        /// <param name="action"></param>
        public DataActionEventArgs(LZDataAction action)
        {
            _action = action;
        }

        /// <summary>
        /// 当前数据操作类型
        /// </summary>
        public LZDataAction Action
        {
            get
            {
                return _action;
            }
        }
    }
}
