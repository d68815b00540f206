/*
 * Resolves an assembly requested by name for an assembly-resolve handler. It first tries to load
 * the request string directly, and otherwise looks for a matching .dll in the given folder.
 * Returning null when nothing is found lets the runtime report its usual load failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace garriTra.Helpers.AppDomainHelper
{
    public static class AssemblyResolveHelper
    {
        /// <summary>
        /// 加载非同文件夹下dll
        /// 用法Step1. ResolveEventHandler += (sender, args) => { return AssemblyResolveHelper.Resolve("dll路径", args.Name); };
        /// Step2.程序退出时 ResolveEventHandler -= (sender, args) => { return AssemblyResolveHelper.Resolve("dll路径", args.Name); };
        /// </summary>
        /// <param name="domainFolder"></param>
        /// <param name="assemblyName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Assembly Resolve(string domainFolder, string assemblyName)
        {
            var argname = assemblyName.Split(',')[0];
            try
            {
                if (argname.EndsWith(".resources"))
                {
                    return null;
                }

                return Assembly.LoadFrom(assemblyName);
            }
            catch
            {

            }


            // A name containing .resources is looked for under the zh-CN subfolder, any other name
            // in the folder itself, e.g. Foo becomes domainFolder\Foo.dll.
            var path = Path.Combine(argname.Contains(".resources") ? Path.Combine(domainFolder, "zh-CN", argname) : domainFolder, argname + ".dll");
            if (!File.Exists(path))
            {
                return null;
            }

            return Assembly.LoadFrom(path);


        }
    }
}
