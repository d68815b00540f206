using MvvmCross.ViewModels;

namespace garriTra.Themes.Extensions.Mvx.ViewModels
{
    /// <summary>
    /// Represents the MvvmCross application for the MahApps.Metro library
    /// </summary>
    public class MetroMvxApplication : MvxApplication
    {
        /// <summary>
        /// This replaces the default locator, so view models are found and built through
        /// MetroMvxDefaultViewModelLocator.
        /// </summary>
        protected override IMvxViewModelLocator CreateDefaultViewModelLocator()
        {
            return new MetroMvxDefaultViewModelLocator();
        }
    }
}
