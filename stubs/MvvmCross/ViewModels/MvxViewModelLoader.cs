// Stand-in for MvvmCross: loads (or reloads) the view model of a request through the application's locator.
using System;
using MvvmCross.Exceptions;
using MvvmCross.Navigation.EventArguments;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);

        IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);

        IMvxViewModel ReloadViewModel(IMvxViewModel viewModel, MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);

        IMvxViewModel ReloadViewModel<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param, MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);
    }

    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        private readonly IMvxApplication _application;

        public MvxViewModelLoader(IMvxApplication application)
        {
            _application = application;
        }

        protected IMvxViewModelLocator FindLocator(MvxViewModelRequest request)
        {
            var locator = _application?.FindViewModelLocator(request);
            if (locator == null)
                throw new MvxException("Sorry - somehow there's no viewmodel locator registered for {0}", request.ViewModelType);
            return locator;
        }

        /// <summary>
        /// Unlike MvvmCross, this stub has no special case for MvxNullViewModel and does not wrap a
        /// locator's failure in an MvxException, so whatever the locator returns or throws comes
        /// straight back.
        /// </summary>
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;
            return FindLocator(request).Load(request.ViewModelType, new MvxBundle(request.ParameterValues), savedState, navigationArgs);
        }

        public IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;
            return FindLocator(request).Load(request.ViewModelType, param, new MvxBundle(request.ParameterValues), savedState, navigationArgs);
        }

        public IMvxViewModel ReloadViewModel(IMvxViewModel viewModel, MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            return FindLocator(request).Reload(viewModel, new MvxBundle(request.ParameterValues), savedState, navigationArgs);
        }

        public IMvxViewModel ReloadViewModel<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param, MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            return FindLocator(request).Reload(viewModel, param, new MvxBundle(request.ParameterValues), savedState, navigationArgs);
        }
    }
}
