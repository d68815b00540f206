/*
 * Opens view models by name from paths in a custom router scheme, with the query string as their
 * parameters. Any other path goes to the standard service.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace garriTra.Themes.Extensions.Mvx.Navigation
{
    public class MetroMvxNavigationService : MvxNavigationService
    {
        /// <summary>
        /// All three constants spell the same scheme, and Navigate uses only the escaped regex
        /// form.
        /// </summary>
        public const string DefaultRouterScheme = "lornerix";
        public const string DefaultRouterPrefix = "lornerix://";
        public const string DefaultRouterPrefixRegex = @"lornerix:\/\/";

        public MetroMvxNavigationService(IMvxViewModelLoader viewModelLoader, 
            IMvxViewDispatcher viewDispatcher, IMvxIoCProvider iocProvider) : base(viewModelLoader, viewDispatcher, iocProvider)
        {
        }

        /// <summary>
        /// lornerix://视图模型名/?参数: the view model of that name (in any loaded assembly; a Uri lowers the
        /// name, so case is ignored), loaded with the query as its parameters; other paths go to the
        /// standard service.
        /// </summary>
        public override async Task<bool> Navigate(string path, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var match = Regex.Match(path ?? string.Empty, "^" + DefaultRouterPrefixRegex + @"(\w+)/?(?:\?(.*))?$");
            var type = match.Success ? FindViewModelType(match.Groups[1].Value) : null;
            if (type == null)
            {
                return await base.Navigate(path, presentationBundle, cancellationToken);
            }

            var request = new MvxViewModelInstanceRequest(type)
            {
                ParameterValues = match.Groups[2].Value.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(pair => pair.Split(new[] { '=' }, 2))
                    .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : string.Empty),
                PresentationValues = presentationBundle?.Data
            };
            // The instance is loaded here with no saved state, so Show receives a request that
            // already holds it.
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, null, new MvxNavigateEventArgs(null));
            return await Show(request, cancellationToken);
        }

        /// <summary>
        /// The first non-abstract IMvxViewModel type whose name matches ignoring case wins. If none
        /// matches, the result is null.
        /// </summary>
        private static Type FindViewModelType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(ThisAddin.LoadableTypes)
                .FirstOrDefault(type => string.Equals(type.Name, name, StringComparison.OrdinalIgnoreCase) && !type.IsAbstract && typeof(IMvxViewModel).IsAssignableFrom(type));
    }
}
