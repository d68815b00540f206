/*
 * A PowerPoint task pane model that hosts a set of child tool view models, follows the current
 * shape selection and applies user settings to them. The constructor builds the children for the
 * host's version and sets up a throttled selection stream. InitializeViewModel collects the
 * children's command properties, initializes the children, applies the stored settings, and then
 * subscribes to settings messages and to PowerPoint selection changes; FinalizeViewModel removes
 * these in reverse order. Each selection update sets ShapeRange, which recomputes ShapesCount and
 * its count flags and refreshes every collected command. HandleWithUndoAndActive runs an action
 * from a child between undo entries and then pushes a refresh into the same stream.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.ViewModels.Modules;
using garriTra.Themes.Extensions.Controls;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Mvx.Presenters;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace garriTra.Plugins.DesignTools.ViewModels
{
    /// <summary>
    /// 形状工具
    /// </summary>
    public class DesignToolsViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Used only in HandleWithUndoAndActive, to log exceptions thrown by the action.
        /// </summary>
        private readonly ILogger logger;
        private readonly IMetroMvxWpfViewPresenter presenter;
        /// <summary>
        /// PowerPoint selection events and post-action refreshes both feed this subject; a null
        /// value means the active window's selection should be read again.
        /// </summary>
        private readonly Subject<Selection> selectionSource;
        private MvxAsyncCommand closeCommand;
        /// <summary>
        /// Null until InitializeViewModel runs; RaiseCanExecuteChanged treats null as an empty
        /// list.
        /// </summary>
        private IEnumerable<IMvxCommand> commands;
        /// <summary>
        /// Guard flag for OnSizeChanged: it is true only while a resize is being stored, and nested
        /// calls return at once.
        /// </summary>
        private bool showSizeChange;
        private bool isHeaderVisible;
        private bool isHelpVisible;
        private bool isPowerPoint2007OrAbove;
        private bool isPowerPoint2010OrAbove;
        private bool isPowerPoint2013OrAbove;
        private bool isShapeSelected;
        private IMvxCommand<RoutedEventArgs> loadedCommand;
        private ShapeRange shapeRange;
        private int shapesCount;
        private MvxCommand showSettingsCommand;
        private TaskPaneUiSettings uiSettings;
        private Unit unit;
        private UserSettings userSettings;
        private readonly ObservableCollection<BasicViewModel> children;
        private bool isTwoShapesSelected;
        private bool isTwoOrMoreShapesSelected;
        private bool isThreeOrMoreShapesSelected;
        private bool isChildShapeRange;

        public DesignToolsViewModel(ILogger logger, IMetroMvxWpfViewPresenter presenter)
        {
            this.logger = logger;
            this.presenter = presenter;

            Title = "Design Tools";

            // The children depend on the host's version. ToList makes one list, so the parent loop
            // below and the collection hold the same instances.
            var viewModels = BasicViewModel.CreateViewModels(Mvx.IoCProvider.Resolve<IAddin>()
                                                               .Application
                                                               .GetVersion())
                                            .ToList();

            foreach (var viewModel in viewModels)
            {
                // Gives each child a back-reference to this view model.
                viewModel.ParentViewModel = this;
            }

            children = new ObservableCollection<BasicViewModel>(viewModels);

            selectionSource = new Subject<Selection>();
            // Throttle passes on only the last value after 300 ms without new events. For example,
            // events at 0, 100 and 200 ms give one call at about 500 ms, carrying the 200 ms
            // selection. ObserveOnDispatcher moves that call off the timer thread onto the UI
            // dispatcher, where the bound properties are set.
            selectionSource.Throttle(TimeSpan.FromMilliseconds(300))
                           .ObserveOnDispatcher()
                           .Subscribe(OnSelectionChaned);
        }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        public Unit Unit { get => unit; set => SetProperty(ref unit, value); }

        /// <summary>
        /// 标题是否可见
        /// </summary>
        public bool IsHeaderVisible { get => isHeaderVisible; set => SetProperty(ref isHeaderVisible, value); }

        /// <summary>
        /// 帮助是否可见
        /// </summary>
        public bool IsHelpVisible { get => isHelpVisible; set => SetProperty(ref isHelpVisible, value); }

        /// <summary>
        /// 子视图模型列表
        /// </summary>
        public ObservableCollection<BasicViewModel> Children => children;

        /// <summary>
        /// Gets the shape range.
        /// </summary>
        /// <value>
        /// The shape range.
        /// </value>
        public ShapeRange ShapeRange
        {
            get { return shapeRange; }
            private set
            {
                // SetProperty returns false when the reference is unchanged, so the count is
                // recomputed only for a new range; a null range gives a count of 0.
                if (!SetProperty(ref shapeRange, value)) return;

                ShapesCount = value != null ? value.Count : 0;
            }
        }

        /// <summary>
        /// 形状数量
        /// </summary>
        public int ShapesCount
        {
            get => shapesCount;
            private set
            {
                if (!SetProperty(ref shapesCount, value)) return;

                // Example: a count of 3 sets IsShapeSelected, IsTwoOrMoreShapesSelected and
                // IsThreeOrMoreShapesSelected to true and IsTwoShapesSelected to false. Commands
                // are then refreshed so their CanExecute checks see the new count.
                IsShapeSelected = shapesCount >= 1;
                IsTwoShapesSelected = shapesCount == 2;
                IsTwoOrMoreShapesSelected = shapesCount >= 2;
                IsThreeOrMoreShapesSelected = shapesCount >= 3;

                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// PowerPoint 2007 或以上版本
        /// </summary>
        public bool IsPowerPoint2007OrAbove
        {
            get => isPowerPoint2007OrAbove;
            set => SetProperty(ref isPowerPoint2007OrAbove, value);
        }

        /// <summary>
        /// PowerPoint 2010 或以上版本
        /// </summary>
        public bool IsPowerPoint2010OrAbove
        {
            get => isPowerPoint2010OrAbove;
            set => SetProperty(ref isPowerPoint2010OrAbove, value);
        }

        /// <summary>
        /// PowerPoint 2013 或以上版本
        /// </summary>
        public bool IsPowerPoint2013OrAbove
        {
            get => isPowerPoint2013OrAbove;
            set => SetProperty(ref isPowerPoint2013OrAbove, value);
        }

        /// <summary>
        /// 是否有选中的形状
        /// </summary>
        public bool IsShapeSelected { get => isShapeSelected; set => SetProperty(ref isShapeSelected, value); }

        /// <summary>
        /// 是否选中两个形状
        /// </summary>
        public bool IsTwoShapesSelected { get => isTwoShapesSelected; private set => isTwoShapesSelected = value; }

        /// <summary>
        /// 是否选中两个或以上形状
        /// </summary>
        public bool IsTwoOrMoreShapesSelected
        {
            get => isTwoOrMoreShapesSelected;
            private set => isTwoOrMoreShapesSelected = value;
        }

        /// <summary>
        /// 是否选中三个或以上形状
        /// </summary>
        public bool IsThreeOrMoreShapesSelected
        {
            get => isThreeOrMoreShapesSelected;
            private set => isThreeOrMoreShapesSelected = value;
        }

        /// <summary>
        /// 是否选择了组内的形状
        /// </summary>
        public bool IsChildShapeRange
        {
            get => isChildShapeRange;
            private set => isChildShapeRange = value;
        }

        /// <summary>
        /// 加载命令
        /// </summary>
        public IMvxCommand<RoutedEventArgs> LoadedCommand => loadedCommand ??
                                                             (loadedCommand = new MvxCommand<RoutedEventArgs>(a =>
                                                             {
                                                                 if (a.Source is FrameworkElement frameworkElement)
                                                                 {
                                                                     // The handler is removed before it is added, so a
                                                                     // repeated Loaded event leaves exactly one handler
                                                                     // attached. Removing a handler that is not attached
                                                                     // has no effect.
                                                                     frameworkElement.SizeChanged -= OnSizeChanged;

                                                                     frameworkElement.SizeChanged += OnSizeChanged;
                                                                 }
                                                             }));

        /// <summary>
        /// 显示设置对话框命令
        /// </summary>
        public IMvxCommand ShowSettingsCommand => showSettingsCommand ??
                                                  (showSettingsCommand = new MvxCommand(() =>
                                                      Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                                                         .Navigate<DesignToolsSettingsViewModel>()));

        /// <summary>
        /// 关闭命令
        /// </summary>
        public IMvxCommand CloseCommand
            => closeCommand ?? (closeCommand = new MvxAsyncCommand(async () =>
                   await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this)));

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Takes every public property on each child whose type is assignable to ICommand. The
            // query is deferred, so the reflection and the property getters run again each time
            // RaiseCanExecuteChanged enumerates it.
            commands = Children.SelectMany(viewModel => viewModel.GetType()
                                                                 .GetProperties()
                                                                 .Where(info => typeof(ICommand).IsAssignableFrom(info.PropertyType))
                                                                 .Select(info => info.GetValue(viewModel) as IMvxCommand));

            // Children are initialized one at a time, each awaited before the next starts.
            foreach (var viewModel in Children)
            {
                await viewModel.InitializeViewModel();
            }

            // The stored settings are applied first; later changes come from the settings dialog
            // through the messenger, and selection changes from PowerPoint.
            OnSettingsChanged(new DesignToolsSettingsMessage(this, UserSettings.Load()));
            // The stored settings are applied before the subscription, so the children's
            // visibility is set even if no message ever arrives.
            Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Subscribe<DesignToolsSettingsMessage>(this, OnSettingsChanged);
            // Selection events are hooked last, once the commands and the children are ready.
            if (Application != null) Application.WindowSelectionChange += OnSelectionChanged;
        }

        /// <summary>
        /// Finalizes the view model.
        /// </summary>
        public override async Task FinalizeViewModel()
        {
            // Teardown reverses InitializeViewModel: selection events first, then the messenger,
            // then the children, then the base class.
            if (Application != null) Application.WindowSelectionChange -= OnSelectionChanged;
            Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Unsubscribe<DesignToolsSettingsMessage>(this);

            foreach (var viewModel in Children)
            {
                await viewModel.FinalizeViewModel();
            }

            await base.FinalizeViewModel();
        }

        /// <summary>
        /// 处理存储的操作
        /// </summary>
        public async Task HandleWithUndoAndActive(Action handle, string message = null)
        {
            try
            {
                // The action is placed between two undo-entry calls.
                Application?.NewUndoEntry();

                handle?.Invoke();

                // Pushing null makes the throttled handler read the active window's selection
                // about 300 ms later, so counts and commands reflect what the action left
                // selected.
                selectionSource.OnNext(null);

                Application?.NewUndoEntry();
            }
            catch (Exception e)
            {
                // The exception is logged with the optional message and not rethrown. The second
                // undo entry and the refresh are then skipped, but the window activation below
                // still runs.
                logger.LogError(e, message);
            }

            Application?.TryActiveWindow();
            // The body is synchronous; awaiting a completed task keeps the async signature for
            // callers.
            await Task.CompletedTask;
        }

        /// <summary>
        /// 刷新命令状态
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            // Before InitializeViewModel this loop does nothing.
            foreach (var command in commands ?? Array.Empty<IMvxCommand>())
            {
                command.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// 回调函数
        /// </summary>
        /// <param name="selection"></param>
        private void OnSelectionChanged(Selection selection)
        {
            // Only forwards the event; the real work runs after the throttle, on the dispatcher.
            selectionSource.OnNext(selection);
        }

        /// <summary>
        /// 选择更改后的回调函数
        /// </summary>
        /// <param name="selection"></param>
        private void OnSelectionChaned(Selection selection)
        {
            try
            {
                var host = presenter.GetHWndTaskPane(this);

                // Returns when no task pane is found for this view model, or when its window
                // handle differs from the application's window handle.
                if (host == null || host.HWnd != (IntPtr?)Application?.HWND) return;

                // Passing null clears the focused element within the pane content's focus scope.
                FocusManager.SetFocusedElement(((IControlHost)host.View.ContentControl).Child, null);

                // A null selection, sent from HandleWithUndoAndActive, falls back to the active
                // window's current selection.
                selection = selection ?? ActiveWindow?.Selection;

                ShapeRange = selection?.GetSelectedShapeRange(true);

                // IsChildShapeRange is updated only for shape or text selections; for any other
                // type, or a null selection, it keeps its previous value.
                switch (selection?.Type)
                {
                    case PpSelectionType.ppSelectionShapes:
                    case PpSelectionType.ppSelectionText:
                        IsChildShapeRange = selection?.HasChildShapeRange ?? false;
                        break;
                }

                RaiseCanExecuteChanged();
            }
            catch (Exception)
            {
                // On any failure the range is cleared, which also drives ShapesCount to 0 and all
                // count flags to false.
                ShapeRange = null;

                IsChildShapeRange = false;
            }
        }

        private void OnSettingsChanged(DesignToolsSettingsMessage obj)
        {
            var settings = obj?.UserSettings;

            // A null message, or a message without settings, leaves the current settings
            // untouched.
            if (settings == null) return;

            userSettings = settings;
            IsHeaderVisible = settings.IsHeaderVisible;
            IsHelpVisible = settings.IsHelpVisible;
            Unit = settings.Unit;

            HandleSettings();
        }

        /// <summary>
        /// Handles the SizeChanged event of the view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (showSizeChange) return;

            showSizeChange = true;

            var view = presenter.GetHWndTaskPane(this)?.View;

            // Nothing is stored if no task pane view exists or uiSettings is null.
            if (view != null && uiSettings != null)
            {
                // Only the dimension reported as changed is copied from the view into uiSettings.
                if (e.HeightChanged)
                    uiSettings.Height = view.Height;
                if (e.WidthChanged)
                    uiSettings.Width = view.Width;

                // The settings are stored in the plug-in's TaskPaneUiSettings2 setting.
                Properties.Settings.Default.SetJsonSetting(
                    nameof(Properties.Settings.TaskPaneUiSettings2),
                    uiSettings,
                    false);
            }

            showSizeChange = false;
        }

        /// <summary>
        /// 处理设置
        /// </summary>
        private void HandleSettings()
        {
            // Settings are read from the last applied userSettings; null settings or a null kind
            // list leave visibility unchanged.
            var designToolsKind = userSettings?.VisibilityKinds;

            if (designToolsKind == null) return;

            foreach (var viewModel in Children)
            {
                // Each child is visible only if its Kind is in the list; for example, a list
                // holding one kind shows only the children of that kind and hides the rest.
                viewModel.Visible = designToolsKind.Contains(viewModel.Kind);
            }
        }
    }
}
