/*
 * Shows and edits the four text-frame margins of the selected shapes in the parent's current unit.
 * When the parent's Unit or ShapeRange changes, ApplyActiveMargins reads the margins of the last
 * shape into the four properties. Editing a property, or running the remove or reset command,
 * makes MarginsChange convert the values back to points and write them to every selected shape
 * that has a text frame. The _lockReflect flag keeps these two directions from triggering each
 * other.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Properties;
using garriTra.Theme.Core.Converters;
using MvvmCross.Commands;
using static garriTra.Helpers.ShapesHelper;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules {
    public class MarginViewModel : BasicViewModel {
        /// <summary>
        /// Set while margins are being read from or written to shapes. ApplyActiveMargins and
        /// MarginsChange both return at once while it is set, so values just read from a shape are
        /// not written back, and a write does not trigger a re-read.
        /// </summary>
        private bool _lockReflect;
        private bool _isEnabled;
        private double? _marginBottom;
        private double? _marginLeft;
        private double? _marginTop;
        private double? _marginRight;
        private IMvxCommand _removeMarginsCommand;
        private IMvxCommand _resetMarginsCommand;
        private readonly double _unitInterval;
        private readonly int _unitMinimum;

        public MarginViewModel() : base(2, DesignToolsKind.Margin) {
            this._unitInterval = 0.01;
            HeaderVisible = false;
        }

        public double UnitInterval => _unitInterval;

        public int UnitMinimum => _unitMinimum;

        /// <summary>
        /// The result is a two-decimal number followed by the localized name of the parent's unit,
        /// so ApplyActiveMargins raises a change for it whenever the unit may have changed.
        /// </summary>
        public string UnitStringFormat => "{0:0.00}" + EnumToStringConverter.ToLocalString(ParentViewModel.Unit, Resources.ResourceManager);

        public override async Task InitializeViewModel() {
            await base.InitializeViewModel();
            // Removing the handler before adding it keeps a single subscription if the view model
            // is initialized more than once.
            ParentViewModel.PropertyChanged -= ParentViewModelOnPropertyChanged;
            ParentViewModel.PropertyChanged += ParentViewModelOnPropertyChanged;
        }

        public override Task FinalizeViewModel() {
            // Unsubscribing here stops shape-range and unit changes from updating a finalized view
            // model.
            ParentViewModel.PropertyChanged -= ParentViewModelOnPropertyChanged;
            return base.FinalizeViewModel();
        }

        public double? MarginLeft {
            get => _marginLeft;
            set {
                // An unchanged value raises nothing and triggers no write. A null value, used when
                // there is no text frame, is never pushed to shapes. MarginsChange is also a no-op
                // while ApplyActiveMargins holds the lock.
                if (!SetProperty(ref _marginLeft, value) || !value.HasValue) return;
                MarginsChange();
            }
        }

        public double? MarginRight {
            get => _marginRight;
            set {
                if (!SetProperty(ref _marginRight, value) || !value.HasValue) return;
                MarginsChange();
            }
        }

        public double? MarginTop {
            get => _marginTop;
            set {
                if (!SetProperty(ref _marginTop, value) || !value.HasValue) return;
                MarginsChange();
            }
        }

        public double? MarginBottom {
            get => _marginBottom;
            set {
                if (!SetProperty(ref _marginBottom, value) || !value.HasValue) return;
                MarginsChange();
            }
        }

        public bool IsEnabled {
            get => _isEnabled;
            private set {
                if (!SetProperty(ref _isEnabled, value)) return;
                // Both commands' CanExecute read IsEnabled, so they must be re-queried whenever it
                // flips.
                RemoveMarginsCommand.RaiseCanExecuteChanged();
                ResetMarginsCommand.RaiseCanExecuteChanged();
            }
        }

        public IMvxCommand RemoveMarginsCommand =>
            _removeMarginsCommand ??= new MvxCommand(() => {
                // The fields are set directly and notified by hand, so MarginsChange runs once
                // with all four zeros instead of once per setter.
                _marginLeft = 0;
                _marginRight = 0;
                _marginTop = 0;
                _marginBottom = 0;
                RaisePropertyChanged(nameof(MarginLeft));
                RaisePropertyChanged(nameof(MarginRight));
                RaisePropertyChanged(nameof(MarginTop));
                RaisePropertyChanged(nameof(MarginBottom));
                MarginsChange();
            }, () => IsEnabled);

        public IMvxCommand ResetMarginsCommand =>
            _resetMarginsCommand ??= new MvxCommand(() => {
                // Any unit other than Inch is converted through centimeters. The reset values are
                // 7.2 points for left and right and 3.6 points for top and bottom, turned into the
                // display unit before being stored.
                Func<double, double> convertFunc = ParentViewModel.Unit == Unit.Inch ? (Func<double, double>)UnitConverter.PointToInch : UnitConverter.PointToCentimeter;
                var horizon = convertFunc(7.2);
                var vertical = convertFunc(3.6);
                _marginLeft = horizon;
                _marginRight = horizon;
                _marginTop = vertical;
                _marginBottom = vertical;
                RaisePropertyChanged(nameof(MarginLeft));
                RaisePropertyChanged(nameof(MarginRight));
                RaisePropertyChanged(nameof(MarginTop));
                RaisePropertyChanged(nameof(MarginBottom));
                MarginsChange();
            }, () => IsEnabled);

        private void ParentViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName is nameof(ParentViewModel.Unit) or nameof(ParentViewModel.ShapeRange))
                ApplyActiveMargins();
        }

        private void ApplyActiveMargins() {
            if (this._lockReflect)
                return;
            this._lockReflect = true;
            try {
                // Only the last shape of the range is read. A null range gives a null shape, so
                // the comparison below is false, editing is disabled and all four margins are
                // cleared to null.
                var shape = ParentViewModel.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().LastOrDefault();
                IsEnabled = shape?.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue;
                if (IsEnabled) {
                    Func<double, double> convertFunc = ParentViewModel.Unit == Unit.Inch ? (Func<double, double>)UnitConverter.PointToInch : UnitConverter.PointToCentimeter;
                    MarginLeft = convertFunc(shape.TextFrame.MarginLeft);
                    MarginRight = convertFunc(shape.TextFrame.MarginRight);
                    MarginTop = convertFunc(shape.TextFrame.MarginTop);
                    MarginBottom = convertFunc(shape.TextFrame.MarginBottom);
                }
                else {
                    MarginLeft = null;
                    MarginRight = null;
                    MarginTop = null;
                    MarginBottom = null;
                }

                RaisePropertyChanged(nameof(UnitStringFormat));
            }
            catch (Exception) {
                // Any exception while reading disables editing and leaves the previously shown
                // margin values in place.
                IsEnabled = false;
            }

            this._lockReflect = false;
        }

        /// <summary>
        /// Converts the display-unit values to points and writes each non-null one to every
        /// selected shape with a text frame, for example MarginLeft 0.1 with Unit Inch becomes
        /// (float)InchToPoint(0.1).
        /// </summary>
        private async void MarginsChange() {
            if (this._lockReflect)
                return;
            // The lock is held across the await, so ShapeRange or Unit notifications raised while
            // shapes change do not re-read margins mid-write.
            this._lockReflect = true;
            await ParentViewModel.HandleWithUndoAndActive(() => {
                Func<double, double> convertFunc = ParentViewModel.Unit == Unit.Inch ? (Func<double, double>)UnitConverter.InchToPoint : UnitConverter.CentimeterToPoint;
                foreach (var shape in ParentViewModel.ShapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()) {
                    if (shape.HasTextFrame != Microsoft.Office.Core.MsoTriState.msoTrue) continue;
                    if (this._marginLeft.HasValue) shape.TextFrame.MarginLeft = (float)convertFunc(this._marginLeft.Value);
                    if (this._marginTop.HasValue) shape.TextFrame.MarginTop = (float)convertFunc(this._marginTop.Value);
                    if (this._marginRight.HasValue) shape.TextFrame.MarginRight = (float)convertFunc(this._marginRight.Value);
                    if (this._marginBottom.HasValue) shape.TextFrame.MarginBottom = (float)convertFunc(this._marginBottom.Value);
                }
            }, "fail to apply margins");
            this._lockReflect = false;
        }
    }
}
