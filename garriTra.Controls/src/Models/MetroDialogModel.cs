/*
 * Base view model for MahApps dialogs and flyouts in a PowerPoint plugin. The constructor stores a
 * dialog coordinator, the plugin host's session and PowerPoint Application, and the model that
 * dialogs are shown against. Derived models override the empty lifecycle hooks. Properties raise
 * change notification through the MvvmLight Set helper, which notifies only when the value
 * actually changes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using MahApps.Metro.Controls.Dialogs;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Controls.Models
{
    public abstract class MetroDialogModel : ViewModelBase, IMetroBasicModel, IMetroDialogModel
    {
        #region [========== Properties ==========]
        public IPluginHost Host
        {
            get
            {
                return host;
            }
        }

        public ISession Session
        {
            get
            {
                return session;
            }
        }

        public Application Application
        {
            get
            {
                return app;
            }
        }

        /// <summary>
        /// These synchronous hooks do nothing here; derived classes override them to set up and
        /// tear down, and whoever shows the model decides when each runs.
        /// </summary>
        public virtual void InitializeViewModel()
        {
        }

        public virtual void FinalizeViewModel()
        {
        }

        /// <summary>
        /// Asynchronous loading step of the account screens; empty by default.
        /// </summary>
        public virtual Task InitializeViewModelAsync()
        {
            return Task.CompletedTask;
        }

        private string header;
        public string Header
        {
            get
            {
                return this.header;
            }
            set
            {
                // Set compares with the stored value and raises PropertyChanged for Header only
                // when the two differ.
                Set(() => Header, ref this.header, value);
            }
        }

        private Type viewType;
        public Type ViewType
        {
            get
            {
                return this.viewType;
            }
            protected set
            {
                // Only derived classes can assign the view type; outside code can read it but not
                // change it.
                Set(() => ViewType, ref this.viewType, value);
            }
        }

        private readonly IDialogCoordinator dialogCoordinator;
        public IDialogCoordinator DialogCoordinator
        {
            get
            {
                return dialogCoordinator;
            }
        }

        private readonly IMetroDialogModel thisViewModel;
        public IMetroDialogModel ThisViewModel
        {
            get
            {
                return thisViewModel;
            }
        }

        /// <summary>
        /// The window or task pane that hosts this view model, set by whoever shows it.
        /// </summary>
        public object RootControl { get; set; }
        #endregion

        #region [========= Constructors =========]
        protected MetroDialogModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
        {
            this.dialogCoordinator = dialogCoordinator;
            this.host = host;
            // A null host leaves both Session and Application null, so derived code must check
            // them before use.
            this.session = host?.Session;
            this.app = host?.Application;
            // With no outer model the instance points at itself, so ThisViewModel is never null.
            this.thisViewModel = viewModel ?? this;
        }

        /// <summary>
        /// A model shown inside another one takes that one's coordinator.
        /// </summary>
        protected MetroDialogModel(IMetroDialogModel viewModel)
            : this(viewModel?.DialogCoordinator ?? MahApps.Metro.Controls.Dialogs.DialogCoordinator.Instance, null, viewModel)
        {
        }
        #endregion

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a setter can write
        /// SetProperty(ref field, value) and get the same true-only-on-change result as Set.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return Set(propertyName, ref field, value);
        }
        #region [======== Private Fields ========]
        private readonly IPluginHost host;
        private readonly ISession session;
        private readonly Application app;
        #endregion
    }
}
