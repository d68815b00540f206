using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace garriTra.Themes.Extensions.Mvx.Navigation
{
    /// <summary>
    /// Navigation service that adds this add-in's router scheme constants to the standard MvvmCross
    /// service.
    /// </summary>
    public class MetroMvxNavigationService : MvxNavigationService
    {
        /// <summary>
        /// The scheme, prefix and regex must keep the same scheme text; the regex escapes the
        /// slashes of the prefix.
        /// </summary>
        public const string DefaultRouterScheme = "lornerix";
        public const string DefaultRouterPrefix = "lornerix://";
        public const string DefaultRouterPrefixRegex = @"lornerix:\/\/";

        public MetroMvxNavigationService(IMvxViewModelLoader viewModelLoader, 
            IMvxViewDispatcher viewDispatcher, IMvxIoCProvider iocProvider) : base(viewModelLoader, viewDispatcher, iocProvider)
        {
        }
    }
}
