using System;
using garriTra.App.ViewModels;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Themes.Core;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.App
{
    /// <summary>
    /// garriTra.App.exe: the application, whose setup makes the MvvmCross container, then the start
    /// window (MainViewModel, shown by MainView); closing it ends the program.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var application = new MetroMvxApplication();
            application.InitializeTheme();
            application.ChangeTheme(ColorVariation.Light);
            application.Startup += async (sender, e) => await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<MainViewModel>();
            application.Run();
        }
    }
}
