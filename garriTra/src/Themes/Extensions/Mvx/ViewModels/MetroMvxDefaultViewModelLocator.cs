/*
 * Loads view models for navigation, preferring an instance already shown in a window for the
 * current host window. Each load first retries resolving the presenter and the add-in. It reads
 * the host application's window handle and asks the presenter for a matching window record. If
 * neither service is available, or no window matches, it falls back to resolving the type from the
 * container and then to constructing it.
 */
using AddinExpress.MSO;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Mvx.Presenters;
using MvvmCross;
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using System;

namespace garriTra.Themes.Extensions.Mvx.ViewModels
{
    public class MetroMvxDefaultViewModelLocator : MvxDefaultViewModelLocator, IMetroViewModelLocator
    {
        private IAddin _Addin;
        private IMetroMvxWpfViewPresenter _Presenter;

        public MetroMvxDefaultViewModelLocator()
        {
            // Either service may still be missing here; each Load resolves again.
            ResolveServices();
        }

        /// <summary>
        /// The locator is built during setup, before the presenter or the add-in may be registered,
        /// so both are looked up again until found.
        /// </summary>
        private void ResolveServices()
        {
            if (_Presenter == null)
            {
                MvvmCross.Mvx.IoCProvider.TryResolve(out _Presenter);
            }
            if (_Addin == null)
            {
                MvvmCross.Mvx.IoCProvider.TryResolve(out _Addin);
            }
        }

        public override IMvxViewModel Load(Type viewModelType
                   , IMvxBundle parameterValues
                   , IMvxBundle savedState
                   , IMvxNavigateEventArgs navigationArgs = null)
        {
            IMvxViewModel viewModel;
            try
            {
                HWndWindow hWndWindow = null;
                ResolveServices();

                // Without both services no window lookup is possible, so hWndWindow stays null and
                // the container path below is used.
                if (_Addin != null && _Presenter != null)
                {
                    // The host's window handle scopes the lookup, so each document window gets its
                    // own view model unless the window is registered outside the document-window domain.
                    var val = (nint?)_Addin.ApplicationObject.HWND;
                    hWndWindow = _Presenter.GetHWndWindow(viewModelType, val);
                }

                // A matching window means the shown instance is returned again instead of a new
                // one. For example, asking for a type registered outside the document-window
                // domain yields that same instance from any document window.
                if (hWndWindow != null)
                {
                    viewModel = (IMvxViewModel)hWndWindow.Request.ViewModelInstance;
                }
                else if (MvvmCross.Mvx.IoCProvider.CanResolve(viewModelType))
                {
                    // A registered type is resolved from the container, which may hand back a
                    // shared instance depending on its registration.
                    viewModel = (IMvxViewModel)MvvmCross.Mvx.IoCProvider.Resolve(viewModelType);
                }
                else
                {
                    // An unregistered type is built through the container, which supplies
                    // constructor dependencies.
                    viewModel = (IMvxViewModel)MvvmCross.Mvx.IoCProvider.IoCConstruct(viewModelType);
                }
            }
            catch (Exception exception)
            {
                // Any failure in the steps above, including a failed cast of the instance, is
                // rethrown wrapped with the type's full name.
                throw exception
                    .MvxWrap("Error - Failed to Load ViewModel for type {viewModelType}", viewModelType.FullName);
            }

            // The lifecycle runs outside the try, on every path, so a reused window instance goes
            // through it again with the new parameters.
            this.RunViewModelLifecycle(viewModel, parameterValues, savedState, navigationArgs);

            return viewModel;
        }

        public override IMvxViewModel<TParameter> Load<TParameter>(Type viewModelType
                   , TParameter param
                   , IMvxBundle parameterValues
                   , IMvxBundle savedState
                   , IMvxNavigateEventArgs navigationArgs = null)
        {
            IMvxViewModel<TParameter> viewModel;
            try
            {
                HWndWindow hWndWindow = null;
                ResolveServices();

                if (_Addin != null && _Presenter != null)
                {
                    var val = (nint?)_Addin.ApplicationObject.HWND;
                    hWndWindow = _Presenter.GetHWndWindow(viewModelType, val);
                }

                if (hWndWindow != null)
                {
                    // A reused instance that does not implement the parameterised interface fails
                    // this cast, and the error is wrapped below.
                    viewModel = (IMvxViewModel<TParameter>)hWndWindow.Request.ViewModelInstance;
                }
                else if (MvvmCross.Mvx.IoCProvider.CanResolve(viewModelType))
                {
                    viewModel = (IMvxViewModel<TParameter>)MvvmCross.Mvx.IoCProvider.Resolve(viewModelType);
                }
                else
                {
                    viewModel = (IMvxViewModel<TParameter>)MvvmCross.Mvx.IoCProvider.IoCConstruct(viewModelType);
                }
            }
            catch (Exception exception)
            {
                throw exception
                    .MvxWrap("Error - Failed to Load ViewModel for type {viewModelType}", viewModelType.FullName);
            }

            // The parameter passes through the lifecycle together with the bundles, so a reused
            // instance receives it as well.
            this.RunViewModelLifecycle(viewModel, param, parameterValues, savedState, navigationArgs);
            return viewModel;
        }
    }
}
