using System;
using MvvmCross.Core;

namespace garriTra.Theme.Extensions.Mvx.Views
{
    /// <summary>
    /// The metro application under this library's name; the add-in's application sets up
    /// MvvmCross, with this library's setup, so that its presenter shows the views.
    /// </summary>
    public class MetroMvxApplication : garriTra.Themes.Extensions.Mvx.Views.MetroMvxApplication
    {
        protected override void RegisterMetroSetupType() =>
            this.RegisterSetupType<Core.MetroMvxWpfSetup<garriTra.Themes.Extensions.Mvx.ViewModels.MetroMvxApplication>>(AppDomain.CurrentDomain.GetAssemblies());
    }
}
