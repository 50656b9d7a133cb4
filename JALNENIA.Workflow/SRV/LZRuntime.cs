/*
 * Finds an assembly file in a directory once, in the constructor, and loads it each time
 * LoadedAssembly is read. Assembly keeps the found path, or the empty string when no file was
 * found.
 */
using System.IO;

namespace JALNENIA.SRV
{
    /// <summary>
    /// 业务命令所在的程序集
    /// </summary>
    public class LZRuntime
    {
        private string _assembly = "";

        /// <summary>
        /// 在目录中查找程序集文件，文件名可以带或不带 .dll；先找 .dll，同名的可执行文件不是程序集
        /// </summary>
        /// <param name="assemblyFile">程序集文件名</param>
        /// <param name="directory">所在目录</param>
        public LZRuntime(string assemblyFile, string directory)
        {
            // Candidates are tried in this order, so for "X" a file named X.dll wins over one
            // named just X, and a name given as "X.dll" is first tried as X.dll.dll.
            foreach (string file in new string[] { assemblyFile + ".dll", assemblyFile })
            {
                string path = Path.Combine(directory, file);
                if (File.Exists(path))
                {
                    _assembly = path;
                    break;
                }
            }
        }

        /// <summary>
        /// 程序集文件路径，没有找到时为空串
        /// </summary>
        public string Assembly
        {
            get { return _assembly; }
        }

        /// <summary>
        /// 加载的程序集，不能加载时为null
        /// </summary>
        public System.Reflection.Assembly LoadedAssembly
        {
            get
            {
                try
                {
                    // Each read calls LoadFrom again. When no file was found, the empty path makes
                    // LoadFrom throw, and the property then gives null.
                    return System.Reflection.Assembly.LoadFrom(_assembly);
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
