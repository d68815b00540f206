/*
 * Drives the DesignTools task pane: it builds child view models for the running application
 * version, tracks the current shape selection and exposes counts and flags that the children and
 * their commands read. Selection changes are pushed into a subject, throttled to 300 ms and
 * handled on the dispatcher. There the selected shape range is read, and every command found on
 * the children is asked to re-evaluate CanExecute. Settings messages reach this instance only
 * between InitializeViewModel and FinalizeViewModel, and they update the unit and which children
 * are visible. Pane resizes are saved to the settings as sizes at 96 DPI.
 */
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.ViewModels.Modules;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Threading.Tasks;
using garriTra.Plugins.DesignTools.Properties;
using garriTra.Helpers.SettingsHelper;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using garriTra.Helpers.CustomEventHelper;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;

namespace garriTra.Plugins.DesignTools.ViewModels
{
    public class DesignToolsViewModel : MetroFuncDialogModel
    {
        #region Fields

        private readonly IMvxLog _log;
        private readonly IMetroMvxWpfViewPresenter _presenter;
        /// <summary>
        /// Feeds the throttled selection pipeline built in the constructor; a pushed null means the
        /// current selection of the active window is read instead.
        /// </summary>
        private readonly Subject<Selection> _selectionChange;

        private MvxAsyncCommand _closeCommand;
        /// <summary>
        /// A lazy LINQ query, not a list: each enumeration reads again, by reflection, every
        /// IMvxCommand-typed property of every child.
        /// </summary>
        private IEnumerable<IMvxCommand> _commands;

        private bool _isPowerPoint2007OrAbove;
        private bool _isPowerPoint2010OrAbove;
        private bool _isPowerPoint2013OrAbove;

        /// <summary>
        /// Re-entrancy guard for ElementOnSizeChanged, so a SizeChanged raised while the handler is
        /// still running is ignored.
        /// </summary>
        private bool _isSizeChanging;

        private IMvxCommand<RoutedEventArgs> _loadedCommand;
        private MvxSubscriptionToken _onSettingsChanged;

        private ShapeRange _shapeRange;
        private int _shapesCount;
        private MvxCommand _showSettingsCommand;
        private TaskPaneExUiSettings _taskPaneUiSettings;
        private Unit _unit;
        private UserSettings _userSettings;

        #endregion

        #region Constructor

        public DesignToolsViewModel(IMvxLog log, IMetroMvxWpfViewPresenter presenter)
        {
            _log = log;
            _presenter = presenter;

            Header = Resources.RibbonButtonDesignTools_Label;

            // Each child gets its ParentViewModel before being wrapped, so none is exposed through
            // Children without its parent set.
            var children = BasicViewModel.CreateViewModels(Mvx.IoCProvider.Resolve<IAddin>().Application.GetVersion()).ToList();
            foreach (var child in children)
            {
                child.ParentViewModel = this;
            }
            Children = new ObservableCollection<BasicViewModel>(children);

            _commands = Children.SelectMany(viewModel => viewModel.GetType().GetProperties()
                .Where(info => typeof(IMvxCommand).IsAssignableFrom(info.PropertyType))
                .Select(info => info.GetValue(viewModel) as IMvxCommand));

            _selectionChange = new Subject<Selection>();
            // Throttle passes on only the last value after 300 ms without a new one, so a burst of
            // selection changes causes a single refresh; ObserveOnDispatcher then runs the handler
            // on the dispatcher thread.
            _selectionChange.Throttle(TimeSpan.FromMilliseconds(300))
                .ObserveOnDispatcher()
                .Subscribe(currentSelection =>
                {
                    try
                    {
                        var hwndTaskPane = _presenter.GetHWndTaskPane(this);

                        // Update Selection when DesignTools taskpane visible only
                        if (hwndTaskPane != null && hwndTaskPane.HWnd != Application.GetDirectHWnd()) return;

                        // A pushed null falls back to the active window's selection; if there is
                        // no window either, the previous ShapeRange is kept.
                        currentSelection = currentSelection ?? ActiveWindow?.Selection;
                        if (currentSelection == null) return;

                        ShapeRange = currentSelection.GetSelectedShapeRange(true);
                        IsChildShapeRange = ShapeRange != null && currentSelection.HasChildShapeRange;

                        RaiseCommandCanExecute();
                    }
                    catch (Exception)
                    {
                        // On any failure the selection state is cleared; the ShapeRange setter
                        // drops ShapesCount to 0, which also resets the selection flags.
                        ShapeRange = null;
                        IsChildShapeRange = false;
                    }
                });
        }

        #endregion

        #region Public Properties

        public Unit Unit
        {
            get => _unit;
            set => SetProperty(ref _unit, value);
        }

        public ObservableCollection<BasicViewModel> Children { get; }

        public ShapeRange ShapeRange
        {
            get => _shapeRange;
            private set
            {
                // SetProperty returns false for an unchanged value, so the count and command state
                // are recomputed only on a real change; a null range gives a count of 0.
                if (!SetProperty(ref _shapeRange, value)) return;

                ShapesCount = value?.Count ?? 0;
            }
        }

        public int ShapesCount
        {
            get => _shapesCount;
            private set
            {
                if (!SetProperty(ref _shapesCount, value)) return;

                // Example: a count of 2 sets IsShapeSelected, IsTwoShapesSelected and
                // IsTwoOrMoreShapesSelected to true and IsThreeOrMoreShapesSelected to false; a
                // count of 0 sets all four to false.
                IsShapeSelected = _shapesCount >= 1;
                IsTwoShapesSelected = _shapesCount == 2;
                IsTwoOrMoreShapesSelected = _shapesCount >= 2;
                IsThreeOrMoreShapesSelected = _shapesCount >= 3;

                RaiseCommandCanExecute();
            }
        }

        public bool IsPowerPoint2007OrAbove
        {
            get => _isPowerPoint2007OrAbove;
            set => SetProperty(ref _isPowerPoint2007OrAbove, value);
        }

        public bool IsPowerPoint2010OrAbove
        {
            get => _isPowerPoint2010OrAbove;
            set => SetProperty(ref _isPowerPoint2010OrAbove, value);
        }

        public bool IsPowerPoint2013OrAbove
        {
            get => _isPowerPoint2013OrAbove;
            set => SetProperty(ref _isPowerPoint2013OrAbove, value);
        }

        public bool IsShapeSelected { get; private set; }

        public bool IsTwoShapesSelected { get; private set; }

        public bool IsTwoOrMoreShapesSelected { get; private set; }

        public bool IsThreeOrMoreShapesSelected { get; private set; }

        public bool IsChildShapeRange { get; private set; }

        public IMvxCommand<RoutedEventArgs> LoadedCommand =>
            _loadedCommand ?? (_loadedCommand = new MvxCommand<RoutedEventArgs>(ExecuteLoadedCommand));

        public IMvxCommand ShowSettingsCommand =>
            _showSettingsCommand ?? (_showSettingsCommand = new MvxCommand(ExecuteShowSettingsCommand));

        public IMvxCommand CloseCommand =>
            _closeCommand ?? (_closeCommand = new MvxAsyncCommand(ExecuteCloseCommand));

        #endregion

        #region Overrides

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            var appVersion = Application.GetVersion();
            // Children are initialized one after another in collection order; ConfigureAwait(true)
            // resumes on the captured context before the next child starts.
            foreach (var child in Children)
            {
                await child.Initialize(appVersion).ConfigureAwait(true);
            }

            // The subscription is made only after every child's Initialize has completed, and it
            // lasts until FinalizeViewModel removes it.
            _onSettingsChanged = CustomEventAggregator.Subscribe<DesignToolsSettingsMessage>(OnSettingsChanged);
        }

        public override async Task FinalizeViewModel()
        {
            // Unsubscribing comes first, so no settings message reaches the children while they
            // are being finalized; the null check and reset let a repeated call skip this step.
            if (_onSettingsChanged != null)
            {
                CustomEventAggregator.Unsubscribe(_onSettingsChanged);
                _onSettingsChanged = null;
            }

            foreach (var child in Children)
            {
                await child.Finalize().ConfigureAwait(true);
            }

            await base.FinalizeViewModel();
        }

        #endregion

        #region Command Methods

        private void ExecuteLoadedCommand(RoutedEventArgs e)
        {
            if (!(e.Source is FrameworkElement element)) return;

            // Removing before adding keeps a single handler attached even if Loaded fires more
            // than once for the same element.
            element.SizeChanged -= ElementOnSizeChanged;
            element.SizeChanged += ElementOnSizeChanged;
        }

        private void ExecuteShowSettingsCommand()
        {
            var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            navigationService.Navigate<DesignToolsSettingsViewModel>();
        }

        private async Task ExecuteCloseCommand()
        {
            var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            await navigationService.Close(this).ConfigureAwait(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs a tool action. It tracks this view model, calls UndoHelper.NewUndoEntry before the
        /// action, then queues a selection refresh and tries to activate the document window. Any
        /// exception is logged with the given message and not rethrown, and UntrackViewModel runs
        /// in every case.
        /// </summary>
        public async Task HandleWithUndoAndActive(Action handle, string message)
        {
            try
            {
                await this.TrackViewModel().ConfigureAwait(true);

                UndoHelper.NewUndoEntry(Application);

                handle?.Invoke();

                // Passing null makes the throttled handler read the active window's selection
                // again, so the counts reflect shapes the action added or removed.
                OnSelectionChange(null);

                DocumentWindowHelper.TryActiveWindow(Application);
            }
            catch (Exception ex)
            {
                _log.Error(ex, message);
            }
            finally
            {
                await Task.CompletedTask.ConfigureAwait(true);
                await this.UntrackViewModel().ConfigureAwait(true);
            }
        }

        #endregion

        #region Event Methods

        private void OnSelectionChange(Selection currentSelection)
        {
            _selectionChange.OnNext(currentSelection);
        }

        private void ExecutableCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            OnSelectionChange(null);
        }

        #endregion

        #region Helper Methods

        private void RaiseCommandCanExecute()
        {
            // Enumerating runs the reflection query in _commands again, so each call reaches the
            // command properties the children hold at that moment.
            foreach (var command in _commands)
            {
                command.RaiseCanExecuteChanged();
            }
        }

        private void OnSettingsChanged(DesignToolsSettingsMessage message)
        {
            var userSettings = message.UserSettings;
            // A message without settings is ignored, keeping the previous unit and visibility.
            if (userSettings is null) return;

            _userSettings = userSettings;

            Unit = _userSettings.Unit;

            RefreshChildrenVisibility();
        }

        private void ElementOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_isSizeChanging) return;
            _isSizeChanging = true;

            // Saving actual size of pane        
            var taskPane = _presenter.GetHWndTaskPaneEx(this)?.View?.TaskPaneInstance;
            // The guard is reset before this early return; otherwise every later resize would be
            // ignored.
            if (taskPane is null)
            {
                _isSizeChanging = false;
                return;
            }

            _taskPaneUiSettings.Position = taskPane.Item.Position;

            if (e.WidthChanged)
            {
                var width = taskPane.Width;
                // Stores the size in 96-DPI units: a width of 300 at DPI 144 gives 300 * 96 / 144
                // = 200, and the cast truncates any fraction.
                _taskPaneUiSettings.Width = (int)(width * 96d / taskPane.DPI);
            }

            if (e.HeightChanged)
            {
                var height = taskPane.Height;
                _taskPaneUiSettings.Height = (int)(height * 96d / taskPane.DPI);
            }

            // Save actual size of pane
            SettingsHelper.SaveJsonSetting<TaskPaneExUiSettings>(Settings.Default,
                nameof(Settings.Default.TaskPaneUiSettings), _taskPaneUiSettings, false);

            _isSizeChanging = false;
        }

        private void RefreshChildrenVisibility()
        {
            var visibleKinds = _userSettings.VisibilityKinds;
            // A null list leaves visibility as it is, while an empty list hides every child.
            if (visibleKinds is null) return;

            // Update main view
            foreach (var viewModel in Children)
            {
                // A child is visible exactly when its Kind appears in the saved list.
                viewModel.Visible = visibleKinds.Contains(viewModel.Kind);
            }
        }

        #endregion
    }
}
