/*
 * Serves as the base view model for PowerPoint function windows. Building it with a dialog
 * coordinator derives the window Id from the runtime type name. That Id drives a help command that
 * asks the session for help on the window. InitializeViewModel must be called with the PowerPoint
 * application before ActivePresentation and ActiveWindow start following the application's open,
 * new-presentation and window-activation events.
 */
using System;
using GalaSoft.MvvmLight.Command;
using DryIoc;
using garriTra.IoC;
using garriTra.Models.Session;
using garriTra.Helpers.TextHelper;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application; // 解决 PowerPoint.Application 和 Windows.Application 的命名空间冲突问题

namespace garriTra.Controls.Models
{
    public abstract class MetroFuncWindowModel : MetroToolWindowModel
    {
        #region 成员变量

        private Presentation _activePresentation;
        private DocumentWindow _activeWindow;
        private Type _contentType;
        private string _id;

        private RelayCommand _openFunctionLinkCommand;
        protected Application Application;

        #endregion

        #region 构造函数

        /// <summary>
        /// This constructor does not set Id, so Id stays null and OpenFunctionLinkCommand cannot
        /// execute until Id is assigned.
        /// </summary>
        protected MetroFuncWindowModel()
        {
        }

        protected MetroFuncWindowModel(IDialogCoordinator dialogCoordinator)
            : base(dialogCoordinator)
        {
            // 通过类名获取相应的窗口模型的ID
            Id = TrimHelper.TrimEndString(GetType().Name, "ViewModel");
        }

        #endregion

        /// <summary>
        /// Called by the plug-in before its window shows: keeps the application and follows its
        /// presentation and window events.
        /// </summary>
        public virtual void InitializeViewModel(Application application)
        {
            Application = application;
            // A null application is stored as-is and no events are subscribed, so the active
            // presentation and window are never updated.
            if (Application == null)
            {
                return;
            }

            Application.AfterPresentationOpen += Application_AfterPresentationOpen;
            Application.AfterNewPresentation += Application_AfterNewPresentation;
            Application.PresentationOpen += Application_PresentationOpen;
            Application.WindowActivate += Application_WindowActivate;
        }

        #region 事件处理程序

        private void Application_AfterPresentationOpen(Presentation presentation)
        {
            ActivePresentation = presentation;
        }

        private void Application_AfterNewPresentation(Presentation presentation)
        {
            ActivePresentation = presentation;
        }

        private void Application_PresentationOpen(Presentation presentation)
        {
            ActivePresentation = presentation;
        }

        /// <summary>
        /// Sets the window before the presentation, so handlers that react to the
        /// ActivePresentation change already see the matching ActiveWindow.
        /// </summary>
        private void Application_WindowActivate(Presentation presentation, DocumentWindow window)
        {
            ActiveWindow = window;
            ActivePresentation = presentation;
        }

        #endregion

        public string Id
        {
            get { return _id; }
            set
            {
                // Set returns false when the value is unchanged, and only a real change
                // re-evaluates whether the help command can run.
                if (!Set(() => Id, ref _id, value))
                {
                    return;
                }
                OpenFunctionLinkCommand.RaiseCanExecuteChanged();
            }
        }

        public Type ContentType
        {
            get { return _contentType; }
            set { Set(() => ContentType, ref _contentType, value); }
        }

        public DocumentWindow ActiveWindow
        {
            get { return _activeWindow; }
            set { Set(() => ActiveWindow, ref _activeWindow, value); }
        }

        public Presentation ActivePresentation
        {
            get { return _activePresentation; }
            set { Set(() => ActivePresentation, ref _activePresentation, value); }
        }

        /// <summary>
        /// A plain property without change notification, unlike the others.
        /// </summary>
        public string Header { get; set; }

        public RelayCommand OpenFunctionLinkCommand
        {
            get
            {
                // Created once on first access and then reused.
                return _openFunctionLinkCommand ??
                       (_openFunctionLinkCommand = new RelayCommand(ExecuteOpenFunctionLinkCommand,
                           CanExecuteOpenFunctionLinkCommand));
            }
        }

        private void ExecuteOpenFunctionLinkCommand()
        {
            // Resolves the session from the global container on every run and asks for help on
            // this Id with the kind "window".
            GlobalContainer.Instance.Resolve<ISession>().GetHelp(_id, "window");
        }

        private bool CanExecuteOpenFunctionLinkCommand()
        {
            // A null, empty or whitespace-only Id disables the command.
            return !string.IsNullOrWhiteSpace(_id);
        }
    }
}
