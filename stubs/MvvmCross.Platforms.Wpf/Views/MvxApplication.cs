// Stand-in for MvvmCross.Platforms.Wpf: the WPF application, which registers its setup on construction.
using System.Windows;

namespace MvvmCross.Platforms.Wpf.Views
{
    public abstract class MvxApplication : Application
    {
        protected MvxApplication()
        {
            RegisterSetup();
        }

        protected virtual void RegisterSetup()
        {
        }
    }
}
