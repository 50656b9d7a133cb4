/*
 * Appends one line to WorkFlow.log in the directory of the assembly that holds this class: the
 * local time as yyyy-MM-dd HH:mm:ss, a space, then the message.
 */
using System;
using System.IO;

namespace JALNENIA.Common
{
    /// <summary>
    /// 写日志
    /// </summary>
    public static class WriteLogs
    {
        /// <summary>
        /// 在程序集所在目录的 WorkFlow.log 末尾加一行带时间的日志
        /// </summary>
        /// <param name="message">日志内容</param>
        public static void WriteWorkFlowLogs(string message)
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(WriteLogs).Assembly.Location), "WorkFlow.log");
            // AppendAllText creates the file when it is missing and otherwise adds to its end.
            File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}
