/*
 * Carries the inputs for registration: the assembly to register, the x86 and x64 loader paths, and
 * whether add-in classes point at those loaders instead of mscoree.dll.
 */
namespace garriTra.RegAsm.Shared
{
    public class RegisterInfo
    {
        public bool IsShim { get; }
        public string AssemblyFilePath { get; }
        public string LoaderX86FilePath { get; }
        public string LoaderX64FilePath { get; }

        public RegisterInfo(string assemblyFilePath, string loaderX86FilePath, string loaderX64FilePath, bool isShim)
        {
            AssemblyFilePath = assemblyFilePath;
            LoaderX86FilePath = loaderX86FilePath;
            LoaderX64FilePath = loaderX64FilePath;
            IsShim = isShim;
        }
    }
}
