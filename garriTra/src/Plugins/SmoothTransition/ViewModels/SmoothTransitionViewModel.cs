/*
 * Drives a dialog that turns a PowerPoint selection of exactly two shapes into a smooth transition
 * animation. On initialization it loads the saved acceleration, deceleration and duration,
 * subscribes to window selection changes and checks the current selection at once. Each selection
 * update is dispatched to the main thread, where the editor is shown only while two shapes are
 * selected and those shapes are remembered. The apply command runs inside a busy-indicator
 * wrapper, passes both shapes, the three timing values and the slide size to
 * SmoothTransitionService, then stores the timing values as JSON settings.
 */
using System;
using System.Threading.Tasks;
using garriTra.Helpers;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.SmoothTransition.Helpers;
using garriTra.Models.Plugin;
using garriTra.Plugins.SmoothTransition.Models;
using garriTra.Plugins.SmoothTransition.Properties;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Models;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Newtonsoft.Json;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Selection = Microsoft.Office.Interop.PowerPoint.Selection;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.SmoothTransition.ViewModels
{
    public class SmoothTransitionViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Addin reference
        /// </summary>
        private readonly IAddin _addin;

        /// <summary>
        /// Acceleration and deceleration start at 0.5 each, so their sum begins at exactly 1.
        /// </summary>
        private float _accelerate = 0.5f;

        private IMvxCommand _applyCommand;

        private float _decelerate = 0.5f;

        private float _duration = 2f;

        private bool _isEditorVisible;

        /// <summary>
        /// Morph shape #1
        /// </summary>
        private Shape _sourceShape;

        /// <summary>
        /// Morph shape #2
        /// </summary>
        private Shape _targetShape;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="addin"></param>
        public SmoothTransitionViewModel(IAddin addin)
        {
            
            _addin = addin;
        }

        /// <summary>
        /// Fixed bounds, steps and display formats exposed for binding by the editor's value
        /// controls.
        /// </summary>
        public float DecelerateMinimum => 0f;
        public float DecelerateMaximum => 1f;
        public float DecelerateInterval => 0.1F;
        public string DecelerateStringFormat => "{0}%";
        public float AccelerateMinimum => 0f;
        public float AccelerateMaximum => 1f;
        public float AccelerateInterval => 0.1F;
        public string AccelerateStringFormat => "{0}%";
        public double DurationMinimum => 0f;
        public double DurationMaximum => 30;
        public double DurationInterval => 0.01;
        public string DurationStringFormat => "{0}s";

        public bool IsEditorVisible
        {
            get => _isEditorVisible;
            set => SetProperty(ref _isEditorVisible, value);
        }

        public float Accelerate
        {
            get => _accelerate;
            set
            {
                SetProperty(ref _accelerate, value);
                // Keeps the two fractions from summing past 1 by lowering the other one. Example:
                // with deceleration 0.5, setting 0.7 gives a sum of 1.2, so Decelerate becomes
                // 0.3; its own setter then sees 0.7 + 0.3 and changes nothing further.
                if (_accelerate + _decelerate > 1)
                {
                    Decelerate = 1 - value;
                }
            }
        }

        public float Decelerate
        {
            get => _decelerate;
            set
            {
                SetProperty(ref _decelerate, value);
                if (_accelerate + _decelerate > 1)
                {
                    Accelerate = 1 - value;
                }
            }
        }

        public float Duration
        {
            get => _duration;
            set => SetProperty(ref _duration, value);
        }

        public IMvxCommand ApplyCommand =>
            _applyCommand ?? (_applyCommand = new MvxAsyncCommand(ApplyCommandExecute));

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Settings are loaded before the selection check. Accelerate is assigned before
            // Decelerate, so a saved acceleration can briefly lower the current deceleration
            // through the clamping rule before the saved deceleration overwrites it.
            LoadSettings();
            var application = Application;
            var window = application?.ActiveWindow;
            if (window != null)
            {
                application.WindowSelectionChange += InitController;
                // Runs once immediately so the editor reflects the selection that exists when the
                // dialog opens, not only later changes.
                InitController(window.Selection);
            }
        }

        /// <summary>
        /// Проверить на выделение 2-ух фигур и при каждом изменении выделения вызывать функцию
        /// </summary>
        /// <param name="selection"></param>
        private void InitController(Selection selection)
        {
            var mvxMainThreadDispatcher = Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>();

                // UpdateShapes sets the bound IsEditorVisible property, so the work is queued on
                // the main thread. The returned task is not awaited, so this handler returns
                // before the update runs.
                mvxMainThreadDispatcher.ExecuteOnMainThreadAsync(() =>
                {
                    UpdateShapes(selection);
                },true);
        }

        /// <summary>
        /// Обновление индификатора фигур для работу
        /// </summary>
        /// <param name="selection"></param>
        private void UpdateShapes(Selection selection)
        {
            // A null selection falls back to the active window's current selection. If there is no
            // active window, the editor is hidden.
            if (selection == null)
            {
                var activeWin = ActiveWindow;
                selection = activeWin?.Selection;
            }

            var shapeRange = selection?.GetSelectedShapeRange(false);

            // Any count other than two hides the editor. The shapes stored earlier are not
            // cleared, so they remain set.
            if (shapeRange == null || shapeRange.Count != 2)
            {
                IsEditorVisible = false;
                return;
            }

            // PowerPoint shape ranges are 1-based. The first shape in the range becomes the source
            // and the second becomes the target.
            _sourceShape = shapeRange[1];
            _targetShape = shapeRange[2];

            IsEditorVisible = true;
        }

        private void LoadSettings()
        {
            // When no stored setting is found, a new UserSettings instance provides the values.
            var localSettings =
                SettingsHelper.GetJsonSetting<UserSettings>(
                    Settings.Default,
                    nameof(Settings.SmoothTransitionSettings), false, new UserSettings());

            Accelerate = localSettings.Accelerate;
            Decelerate = localSettings.Decelerate;
            Duration = localSettings.Duration;
        }

        private void SaveSettings()
        {
            SettingsHelper.SetJsonSetting(
                Settings.Default,
                nameof(Settings.SmoothTransitionSettings),
                new UserSettings(Accelerate, Decelerate, Duration));
        }

        /// <summary>
        /// Основной метод
        /// </summary>
        /// <returns></returns>
        private async Task ApplyCommandExecute()
        {
            // Try supplies the busy-indicator controller that DoWorkTask receives.
            await this.Try(DoWorkTask, string.Empty);
        }

        private Task DoWorkTask(BusyIndicatorDialogController controller)
        {
            controller.SetTitle(string.Empty);
            controller.SetMessage(string.Empty);

            // Slide dimensions are read from the active presentation on each apply, so the current
            // page setup is used.
            var slideHeight = _addin.Application.ActivePresentation.PageSetup.SlideHeight;
            var slideWidth = _addin.Application.ActivePresentation.PageSetup.SlideWidth;

            // When either shape is missing, nothing is animated and the settings are not saved.
            // The method still completes normally.
            if (_sourceShape != null && _targetShape != null)
            {
                SmoothTransitionService.SetAnimate(_sourceShape, _targetShape, Accelerate, Decelerate, Duration, slideHeight, slideWidth);
                SaveSettings();
            }
            return Task.CompletedTask;
        }
    }
}
