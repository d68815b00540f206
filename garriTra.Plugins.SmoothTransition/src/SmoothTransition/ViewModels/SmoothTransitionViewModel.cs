/*
 * Drives the smooth transition dialog. It follows the PowerPoint selection and shows the editor
 * only while exactly two shapes are selected. On apply, it passes those two shapes and the timing
 * values to SmoothTransitionService.SetAnimate. Timing values are read from the stored JSON
 * setting at initialization and written back after each apply that succeeds. Accelerate and
 * Decelerate adjust each other so that their sum stays at or below 1.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Models.Plugin;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Helpers.SelectionHelper;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Plugins.SmoothTransition.Helpers;
using garriTra.Plugins.SmoothTransition.Models;
using garriTra.Plugins.SmoothTransition.Properties;

namespace garriTra.Plugins.SmoothTransition.ViewModels
{
    public class SmoothTransitionViewModel : MetroFuncDialogModel
    {
        private readonly IAddin _addin;
        private float _accelerate;
        private IMvxCommand? _applyCommand;
        private float _decelerate;
        private float _duration;
        private bool _isEditorVisible;
        /// <summary>
        /// These are set by OnSelectionChange whenever exactly two shapes are selected; null! only
        /// suppresses the nullable warning before then.
        /// </summary>
        private Shape _startShape = null!;
        private Shape _endShape = null!;

        public SmoothTransitionViewModel(IAddin addin)
        {
            Header = Resources.RibbonButtonSmoothTransition_Label;
            _isEditorVisible = false;
            _accelerate = 0.5f;
            _decelerate = 0.5f;
            _duration = 2f;
            _addin = addin;
        }

        public float DecelerateMinimum => 0;

        public float DecelerateMaximum => 1;

        public float DecelerateInterval => 0.1f;

        /// <summary>
        /// Percent format, so 0.5 displays as about 50.00 %, with spacing that depends on culture.
        /// </summary>
        public string DecelerateStringFormat => "{0:P}";

        public float AccelerateMinimum => 0;

        public float AccelerateMaximum => 1;

        public float AccelerateInterval => 0.1f;

        public string AccelerateStringFormat => "{0:P}";

        public double DurationMinimum => 0;

        public double DurationMaximum => 30;

        public double DurationInterval => 0.01;

        /// <summary>
        /// Seconds with two decimals, so 2 displays as 2.00s.
        /// </summary>
        public string DurationStringFormat => "{0:0.00s}";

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
                // When the sum passes 1, the other value is lowered. With both at 0.5, setting 0.7
                // here drops Decelerate to 0.3, and Decelerate's own check then finds a sum of 1
                // and stops.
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

        public IMvxCommand ApplyCommand => _applyCommand ??= new MvxAsyncCommand(ApplyCommand_OnExecuteAsync);

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            LoadUserSettings();
            // The current selection is checked once here, before the handler starts following
            // later changes.
            ActiveWindow_SelectionChange(ActiveWindow?.Selection);
            ActiveWindow.SelectionChange += ActiveWindow_SelectionChange;
        }

        private async Task ApplyCommand_OnExecuteAsync()
        {
            await this.Try(ApplyAction, "fail to apply smoothTransition");
        }

        private void ActiveWindow_SelectionChange(Selection? selection)
        {
            // The work is queued on the main thread, so OnSelectionChange and its property change
            // notifications do not run on the thread that raised the event.
            MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Base.IMvxMainThreadAsyncDispatcher>()
                .ExecuteOnMainThreadAsync(() => OnSelectionChange(selection), true);
        }

        private void OnSelectionChange(Selection? selection)
        {
            if (selection is null)
            {
                selection = ActiveWindow?.Selection;
            }

            var shapeRange = selection is null ? null : selection.GetSelectedShapeRange(false);
            // Any count other than two hides the editor and leaves the previously stored shapes in
            // place.
            if (shapeRange is null || shapeRange.Count != 2)
            {
                this.IsEditorVisible = false;
                return;
            }

            // The range is one-based, so the first selected shape becomes the start and the second
            // becomes the end.
            _startShape = shapeRange[1];
            _endShape = shapeRange[2];
            this.IsEditorVisible = true;
        }

        private void LoadUserSettings()
        {
            var settings = garriTra.Helpers.SettingsHelper.SettingsHelper.LoadJsonSetting<UserSettings>(
                Settings.Default, "SmoothTransitionSettings", false, null);
            // Values go through the setters, so the loaded pair is clamped in this order. Stored
            // values of 0.8 and 0.6 first force Decelerate to 0.2, then setting 0.6 forces
            // Accelerate to 0.4, so the stored Decelerate is kept.
            Accelerate = settings.Accelerate;
            Decelerate = settings.Decelerate;
            Duration = settings.Duration;
        }

        private void SaveUserSettings()
        {
            // The backing fields hold the same values that were just passed to SetAnimate.
            var userSettings = new UserSettings(_accelerate, _decelerate, _duration);
            garriTra.Helpers.SettingsHelper.SettingsHelper.SaveJsonSetting<UserSettings>(
                Settings.Default, "SmoothTransitionSettings", userSettings, false);
        }

        private Task ApplyAction(BusyIndicatorDialogController busyIndicator)
        {
            busyIndicator.SetTitle(garriTra.Theme.Extensions.Properties.Resources.PleaseBePatient);
            busyIndicator.SetMessage(garriTra.Theme.Extensions.Properties.Resources.Applying);
            // The slide size is needed because SetAnimate writes motion paths as fractions of it.
            var slideWidth = _addin.Application.ActivePresentation.PageSetup.SlideWidth;
            var slideHeight = _addin.Application.ActivePresentation.PageSetup.SlideHeight;

            SmoothTransitionService.SetAnimate(
                _startShape,
                _endShape,
                Accelerate,
                Decelerate,
                Duration,
                slideHeight,
                slideWidth);

            // This call runs only if SetAnimate returned without throwing; any failure goes to
            // this.Try along with its message.
            SaveUserSettings();

            // All the work is synchronous, so a finished task is returned.
            return Task.CompletedTask;
        }
    }
}
