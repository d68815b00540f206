using garriTra.Models.Plugin;
using MvvmCross;
using System.Runtime.InteropServices;


namespace garriTra.Models
{
    /// <summary>
    /// COM-visible service holder; every service is built once in the constructor and then only
    /// read.
    /// </summary>
    [ComVisible(true)]
    [Native("Globals")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Native : INative
    {
        private readonly INativeFileDialog fileDialog;
        private readonly INativeSettings settings;
        private readonly INativeProcess process;
        private readonly INativePath path;
        private readonly INativeFile file;
        private readonly INativeFolder folder;

        public Native()
        {
            // IoCConstruct builds each concrete type through the MvvmCross container, so their
            // dependencies must be registered before a Native is created.
            fileDialog = Mvx.IoCProvider.IoCConstruct<NativeFileDialog>();
            settings = Mvx.IoCProvider.IoCConstruct<NativeSettings>();
            process = Mvx.IoCProvider.IoCConstruct<NativeProcess>();
            path = Mvx.IoCProvider.IoCConstruct<NativePath>();
            file = Mvx.IoCProvider.IoCConstruct<NativeFile>();
            folder = Mvx.IoCProvider.IoCConstruct<NativeFolder>();
        }

        public INativeFileDialog FileDialog => fileDialog;

        public INativeSettings Settings => settings;

        public INativeProcess Process => process;

        public INativePath Path => path;

        public INativeFile File => file;

        public INativeFolder Folder => folder;
    }
}
