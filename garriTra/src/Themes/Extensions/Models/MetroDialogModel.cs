/*
 * Provides an abstract MvvmCross view model base for dialog views. The constructor resolves both
 * dialog coordinators from the IoC container and starts with a fresh cancellation source and
 * IsInitialized false. MainDialogHostModelCreated marks the model as foreground, awaits the
 * InitializeViewModel hook, and only then sets IsInitialized. MainDialogHostModelClose clears the
 * foreground flag and awaits FinalizeViewModel. Message and toast calls go through the window
 * coordinator with the model itself as context. Subclasses override the empty hooks and view event
 * handlers, and the generic variant adds a Prepare step for a navigation parameter.
 */
namespace garriTra.Themes.Extensions.Models
{
    using System.ComponentModel;
    using System.Threading;
    using MahApps.Metro.Controls.Dialogs;

    using garriTra.Themes.Core.Controls.DialogWindows;

    using MvvmCross;
    using MvvmCross.ViewModels;

    using System;
    using System.Threading.Tasks;

    public abstract class MetroDialogModel : MvxViewModel, IMetroDialogModel 
    {
        private string headerKey;

        private string icon;

        private bool showHelp;

        private bool isInitialized;

        private string title;

        private bool isBusy;

        private bool isForegroundModel;

        private CancellationTokenSource cancellationTokenSource;

        private readonly IDialogCoordinator dialogCoordinator;
        private readonly IDialogWindowCoordinator dialogWindowCoordinator;

        protected MetroDialogModel() 
        {
            icon = string.Empty;
            headerKey = string.Empty;
            // Both coordinators are resolved here, so they must be registered in the container
            // before any subclass is constructed.
            dialogCoordinator = Mvx.IoCProvider.Resolve<IDialogCoordinator>();
            dialogWindowCoordinator = Mvx.IoCProvider.Resolve<IDialogWindowCoordinator>();
            // Each instance starts with its own source, but the public setter lets callers replace
            // it.
            CancellationTokenSource = new CancellationTokenSource();
            IsInitialized = false;
        }

        public bool ShowHelp 
        {
            get => showHelp;
            set => SetProperty(ref showHelp, value);
        }

        public string Icon 
        {
            get => icon;
            set => SetProperty(ref icon, value);
        }

        public string HeaderKey 
        {
            get => headerKey;
            set => SetProperty(ref headerKey, value);
        }

        /// <summary>
        /// This setter and the IsForegroundModel and CancellationTokenSource setters write the
        /// field directly instead of using SetProperty, so no change notification is raised for
        /// them.
        /// </summary>
        public bool IsInitialized 
        {
            get => isInitialized;
            set => isInitialized = value;
        }

        public CancellationTokenSource CancellationTokenSource 
        {
            get => cancellationTokenSource;
            set => cancellationTokenSource = value;
        }

        public IDialogCoordinator DialogCoordinator => dialogCoordinator;

        public IDialogWindowCoordinator DialogWindowCoordinator => dialogWindowCoordinator;

        public string Title 
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        /// <summary>
        /// Dialogs of this model are shown through the window coordinator, with the model itself as
        /// the context its view registers.
        /// </summary>
        public IDialogWindowCoordinator DialogHost => dialogWindowCoordinator;

        /// <summary>
        /// Returning the instance itself makes message and toast calls target the view that
        /// registered this model as its context.
        /// </summary>
        public object DialogIdentity => this;

        /// <summary>
        /// True between MainDialogHostModelCreated and MainDialogHostModelClose, i.e. while the view
        /// is shown.
        /// </summary>
        public bool IsForegroundModel 
        {
            get => isForegroundModel;
            set => isForegroundModel = value;
        }

        public bool IsBusy 
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        public virtual async Task MainDialogHostModelCreated() 
        {
            IsForegroundModel = true;
            await InitializeViewModel();
            // This runs only after InitializeViewModel completes. If the hook throws,
            // IsInitialized stays false while IsForegroundModel is already true.
            IsInitialized = true;
        }

        public virtual async Task MainDialogHostModelClose() 
        {
            IsForegroundModel = false;
            // IsInitialized is not reset here, so a model that is shown again still reports true
            // during its second initialization.
            await FinalizeViewModel();
        }

        public Task<MessageDialogResult?> ShowMessageAsync(string title, string message, MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null) 
        {
            return DialogHost.ShowMessageAsync(DialogIdentity, title, message, style, settings);
        }

        /// <summary>
        /// The duration is passed through to the coordinator unchanged.
        /// </summary>
        public Task ShowToastAsync(string message, int duration = 3000) 
        {
            return DialogHost.ShowToastAsync(DialogIdentity, message, duration);
        }

        public virtual Task InitializeViewModel() 
        {
            return Task.CompletedTask;
        }

        public virtual Task FinalizeViewModel() 
        {
            return Task.CompletedTask;
        }

        public virtual Task TrackViewModel() 
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlike TrackViewModel, this method is not virtual, so subclasses cannot override it.
        /// </summary>
        public Task UntrackViewModel() 
        {
            return Task.CompletedTask;
        }

        public virtual void OnViewInitialized(object sender, EventArgs args) { }

        public virtual void OnViewLoaded(object sender, EventArgs args) { }

        public virtual void OnViewLocationChanged(object sender, EventArgs args) { }

        public virtual void OnViewUnloaded(object sender, EventArgs args) { }

        /// <summary>
        /// An override can set Cancel on the arguments to keep the view from closing.
        /// </summary>
        public virtual void OnViewClosing(object sender, CancelEventArgs args) { }

        public virtual void OnViewClosed(object sender, EventArgs args) { }
    }
    
    public abstract class MetroDialogModel<TParameter> : MetroDialogModel, IMvxViewModel<TParameter> 
    {
        /// <summary>
        /// MvvmCross calls this with the navigation parameter when the model is navigated to with
        /// one.
        /// </summary>
        public abstract void Prepare(TParameter parameter);
    }
}
