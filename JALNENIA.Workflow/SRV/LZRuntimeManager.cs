using System.Reflection;
using System.Collections.Generic;
using JALNENIA.DMN;
using LZTools.Dal;
using System.IO;
namespace JALNENIA.SRV
{
    public class LZRuntimeManager
    {
        private Dictionary<string, LZRuntime> runtimes = new Dictionary<string, LZRuntime>();
        /// <summary>
        /// Returns the runtime held for this file if there is one; otherwise builds a new LZRuntime
        /// against this assembly's directory and holds it. A null key throws ArgumentNullException.
        /// </summary>
        public LZRuntime this[string assemblyFile]
        {
            get
            {
                LZRuntime re = null;
                lock (runtimes)
                {
                    if (runtimes.ContainsKey(assemblyFile))
                    {
                        re = runtimes[assemblyFile];
                    }
                    else
                    {
                        re = new LZRuntime(assemblyFile, Path.GetDirectoryName(typeof(LZRuntimeManager).Assembly.Location));
                        runtimes.Add(assemblyFile, re);
                    }
                }
                return re;
            }
        }
    }
}
