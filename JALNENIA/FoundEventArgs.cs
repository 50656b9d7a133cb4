/*
 * Wraps a DataTable of search results as event data for FoundChangedHandler, set once in the
 * constructor and read through Data.
 */
using System;
using System.Data;

namespace JALNENIA
{
    /// <summary>
    /// 搜索结果完成事件传入参数
    /// </summary>
    public class FoundEventArgs : EventArgs
    {
        private DataTable _data = null;

        /// <summary>
        /// 搜索结果完成事件传入参数
        /// </summary>
        /// <param name="found">搜索结果</param>
        public FoundEventArgs(DataTable found)
        {
            // Keeps the reference passed in; a null table is accepted and returned by Data.
            _data = found;
        }

        /// <summary>
        /// 整理过的搜索结果
        /// </summary>
        public DataTable Data
        {
            get
            {
                return _data;
            }
        }
    }
}
