/*
 * Loads the embedded JALNENIA.CustomError.xml resource once, in the static constructor, into a
 * code-to-message map that GetErrorMessage reads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.IO;
namespace JALNENIA.SRV
{
    [Serializable]
    public class SRVCustomError
    {
        private static Dictionary<int, string> errorList;
        /// <summary>
        /// Runs once before first use of the type. A missing resource, a child lacking a key or
        /// value attribute, or a repeated key throws here. Every later use of the type then fails
        /// with TypeInitializationException.
        /// </summary>
        static SRVCustomError()
        {
            errorList = new Dictionary<int, string>();
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream("JALNENIA.CustomError.xml");
            if (stream == null)
                throw new Exception("获取自定义错误数据错误！");
            XmlDocument xmld = new XmlDocument();
            xmld.Load(stream);
            XmlNode rootNode = xmld.DocumentElement;
            foreach (XmlNode node in rootNode.ChildNodes)
            {
                int key = 0;
                // Children whose key is not an integer are skipped.
                if (int.TryParse(node.Attributes["key"].Value, out key))
                {
                    errorList.Add(key, node.Attributes["value"].Value);
                }
            }
        }

        internal static string GetErrorMessage(int errorCode)
        {
            string errMsg;
            // Codes not in the map return a fixed unknown-error text instead of throwing.
            if (!errorList.TryGetValue(errorCode, out errMsg))
            {
                errMsg = "未知的错误信息！";
            }
            return errMsg;
        }
    }
}
