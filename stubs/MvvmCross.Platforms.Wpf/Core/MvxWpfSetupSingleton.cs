// Stand-in for MvvmCross.Platforms.Wpf: the WPF setup singleton: makes the registered setup and
// hands it the UI dispatcher and root control.
using System.Windows.Controls;
using System.Windows.Threading;
using MvvmCross.Core;

namespace MvvmCross.Platforms.Wpf.Core
{
    public class MvxWpfSetupSingleton : MvxSetupSingleton
    {
        public static MvxWpfSetupSingleton EnsureSingletonAvailable(Dispatcher uiThreadDispatcher, ContentControl root)
        {
            var instance = EnsureSingletonAvailable<MvxWpfSetupSingleton>();
            instance.PlatformSetup<MvxWpfSetup>()?.PlatformInitialize(uiThreadDispatcher, root);
            return instance;
        }

        private TSetup PlatformSetup<TSetup>() where TSetup : MvxSetup => Setup as TSetup;
    }
}
