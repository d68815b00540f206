// Stand-in for MvvmCross: builds view models through the IoC container and runs their life cycle.
using System;
using MvvmCross.Exceptions;
using MvvmCross.Navigation.EventArguments;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModelLocator
    {
        IMvxViewModel Load(Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);

        IMvxViewModel<TParameter> Load<TParameter>(Type viewModelType, TParameter param, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);

        IMvxViewModel Reload(IMvxViewModel viewModel, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);

        IMvxViewModel<TParameter> Reload<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);
    }

    public class MvxDefaultViewModelLocator : IMvxViewModelLocator
    {
        public virtual IMvxViewModel Load(Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            IMvxViewModel viewModel;
            try
            {
                viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            }
            catch (Exception exception)
            {
                throw exception.MvxWrap("Failed to construct and initialize ViewModel for type {0} from locator {1}", viewModelType, GetType().Name);
            }

            RunViewModelLifecycle(viewModel, parameterValues, savedState, navigationArgs);
            return viewModel;
        }

        public virtual IMvxViewModel<TParameter> Load<TParameter>(Type viewModelType, TParameter param, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            IMvxViewModel<TParameter> viewModel;
            try
            {
                viewModel = (IMvxViewModel<TParameter>)Mvx.IoCProvider.IoCConstruct(viewModelType);
            }
            catch (Exception exception)
            {
                throw exception.MvxWrap("Failed to construct and initialize ViewModel for type {0} from locator {1}", viewModelType, GetType().Name);
            }

            RunViewModelLifecycle(viewModel, param, parameterValues, savedState, navigationArgs);
            return viewModel;
        }

        public virtual IMvxViewModel Reload(IMvxViewModel viewModel, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            RunViewModelLifecycle(viewModel, parameterValues, savedState, navigationArgs);
            return viewModel;
        }

        public virtual IMvxViewModel<TParameter> Reload<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            RunViewModelLifecycle(viewModel, param, parameterValues, savedState, navigationArgs);
            return viewModel;
        }

        /// <summary>
        /// Init, ReloadState (with a saved state), Start, Prepare, then Initialize, whose task is kept on the view model.
        /// </summary>
        protected void RunViewModelLifecycle(IMvxViewModel viewModel, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs)
        {
            // navigationArgs is ignored: no step checks its Cancel flag, whereas MvvmCross stops
            // the life cycle between steps once Cancel is set.
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));
            try
            {
                CallBundleMethods(viewModel, parameterValues, savedState);
                viewModel.Prepare();
            }
            catch (Exception exception)
            {
                throw exception.MvxWrap("Problem running viewModel lifecycle of type {0}", viewModel.GetType().Name);
            }
            StartInitialize(viewModel);
        }

        protected void RunViewModelLifecycle<TParameter>(IMvxViewModel<TParameter> viewModel, TParameter param, IMvxBundle parameterValues, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs)
        {
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));
            try
            {
                CallBundleMethods(viewModel, parameterValues, savedState);
                viewModel.Prepare();
                viewModel.Prepare(param);
            }
            catch (Exception exception)
            {
                throw exception.MvxWrap("Problem running viewModel lifecycle of type {0}", viewModel.GetType().Name);
            }
            StartInitialize(viewModel);
        }

        private static void CallBundleMethods(IMvxViewModel viewModel, IMvxBundle parameterValues, IMvxBundle savedState)
        {
            // Init gets only the bundle, whereas MvvmCross also calls the view model's Init
            // methods by reflection and fills their parameters from the bundle's values.
            viewModel.Init(parameterValues ?? new MvxBundle());
            if (savedState != null)
                viewModel.ReloadState(savedState);
            viewModel.Start();
        }

        private static void StartInitialize(IMvxViewModel viewModel)
        {
            // The raw task is stored, and only on an MvxViewModel, whereas MvvmCross wraps
            // Initialize in an MvxNotifyTask and sets it through the interface's InitializeTask.
            var task = viewModel.Initialize();
            if (viewModel is MvxViewModel mvxViewModel)
                mvxViewModel.InitializeTask = task;
        }
    }
}
