/*
 * Shows and edits the four text-frame margins of the current PowerPoint shape selection, in the
 * unit chosen on the parent view model. When the parent's Unit or ShapeRange changes,
 * UpdateProperty reads the margins of the last shape in the range, converted from points. Setting
 * a margin property, or running the remove or reset commands, calls ApplyAsync. That writes every
 * non-null margin, converted back to points, to each shape in the range that has a text frame.
 * Both paths share the _goOn flag, so values loaded from a shape are not written straight back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Properties;
using Microsoft.Office.Core;
using Prism.Commands;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class MarginsViewModel : BasicViewModel
    {
        #region Field

        /// <summary>
        /// Reentrancy guard shared by UpdateProperty and ApplyAsync; while it is set, ApplyAsync
        /// returns at once and UpdateProperty does nothing.
        /// </summary>
        private bool _goOn;
        private bool _isEnabled;
        private double? _marginBottom;
        private double? _marginLeft;
        private double? _marginRight;
        private double? _marginTop;
        private DelegateCommand _removeMarginsCommand;
        private DelegateCommand _resetMarginsCommand;

        #endregion

        #region Constructor

        public MarginsViewModel(IMetroDialogModel viewModel)
            : base(viewModel)
        {
            this.Header = Resources.DesignTools_Margins;
            this.ViewType = typeof(Views.Modules.MarginsView);
        }

        #endregion

        #region Property

        public double Interval
        {
            // Fixed step of 0.01, shown with two decimal digits, with a lower bound of 0, all in
            // the current unit.
            get { return 0.01; }
        }

        public int DecimalDigits
        {
            get { return 2; }
        }

        public int Minimum
        {
            get { return 0; }
        }

        public double? MarginLeft
        {
            get { return this._marginLeft; }
            set
            {
                // SetProperty returns false when the value is unchanged, so re-entering the same
                // number does not trigger another apply.
                if (!this.SetProperty(ref this._marginLeft, value)) return;

                // Null means no usable selection; the field is cleared without writing anything to
                // shapes.
                if (!value.HasValue) return;

                this.ApplyAsync();
            }
        }

        public double? MarginRight
        {
            get { return this._marginRight; }
            set
            {
                if (!this.SetProperty(ref this._marginRight, value)) return;

                if (!value.HasValue) return;

                this.ApplyAsync();
            }
        }

        public double? MarginTop
        {
            get { return this._marginTop; }
            set
            {
                if (!this.SetProperty(ref this._marginTop, value)) return;

                if (!value.HasValue) return;

                this.ApplyAsync();
            }
        }

        public double? MarginBottom
        {
            get { return this._marginBottom; }
            set
            {
                if (!this.SetProperty(ref this._marginBottom, value)) return;

                if (!value.HasValue) return;

                this.ApplyAsync();
            }
        }

        public bool IsEnabled
        {
            get { return this._isEnabled; }
            private set
            {
                if (!this.SetProperty(ref this._isEnabled, value)) return;

                // Both commands use IsEnabled as their CanExecute, so they are re-queried whenever
                // it flips.
                this.RemoveMarginsCommand.RaiseCanExecuteChanged();
                this.ResetMarginsCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand RemoveMarginsCommand
        {
            get { return this._removeMarginsCommand ?? (this._removeMarginsCommand = new DelegateCommand(this.RemoveMargins, this.CanRemoveMargins)); }
        }

        public DelegateCommand ResetMarginsCommand
        {
            get { return this._resetMarginsCommand ?? (this._resetMarginsCommand = new DelegateCommand(this.ResetMargins, this.CanResetMargins)); }
        }

        #endregion

        #region Override

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            if (this.Application is null) return;
            // Removing before adding keeps a single handler if the view model is initialized more
            // than once. No handler is attached when Application is null.
            this.Parent.PropertyChanged -= this.Parent_PropertyChanged;
            this.Parent.PropertyChanged += this.Parent_PropertyChanged;
        }

        public override void FinalizeViewModel()
        {
            this.Parent.PropertyChanged -= this.Parent_PropertyChanged;
            base.FinalizeViewModel();
        }

        #endregion

        #region Method

        private void RemoveMargins()
        {
            // Writes the fields directly and raises the notifications by hand. This keeps each
            // setter from starting its own apply, and the single ApplyAsync below writes all four
            // sides.
            this._marginLeft = 0;
            this._marginRight = 0;
            this._marginTop = 0;
            this._marginBottom = 0;

            this.RaisePropertyChanged("MarginLeft");
            this.RaisePropertyChanged("MarginRight");
            this.RaisePropertyChanged("MarginTop");
            this.RaisePropertyChanged("MarginBottom");

            this.ApplyAsync();
        }

        private bool CanRemoveMargins()
        {
            return this.IsEnabled;
        }

        private void ResetMargins()
        {
            Func<double, double> converter;
            // Any unit other than Unit.Inch is treated as centimeters.
            if (this.Parent.Unit == Unit.Inch)
                converter = UnitConverter.PointToInch;
            else
                converter = UnitConverter.PointToCentimeter;

            // The horizontal value goes to left and right and the vertical value to top and
            // bottom, both converted from points into the current unit.
            var horizontal = converter?.Invoke(7.2);
            var vertical = converter?.Invoke(3.6);

            this._marginLeft = horizontal;
            this._marginRight = horizontal;
            this._marginTop = vertical;
            this._marginBottom = vertical;

            this.RaisePropertyChanged("MarginLeft");
            this.RaisePropertyChanged("MarginRight");
            this.RaisePropertyChanged("MarginTop");
            this.RaisePropertyChanged("MarginBottom");

            this.ApplyAsync();
        }

        private bool CanResetMargins()
        {
            return this.IsEnabled;
        }

        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only a unit change or a selection change needs the displayed margins re-read.
                case nameof(this.Parent.Unit):
                case nameof(this.Parent.ShapeRange):
                    this.UpdateProperty();
                    break;
            }
        }

        private void UpdateProperty()
        {
            // Skips the refresh while an apply is running, and blocks the margin setters below
            // from applying the values they receive.
            if (this._goOn) return;
            this._goOn = true;

            try
            {
                // Margins are read from the last shape only, although ApplyInternal writes to
                // every shape in the range.
                var shape = this.Parent.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().LastOrDefault();
                // Enabled only when that last shape exists and reports msoTrue for HasTextFrame;
                // an empty or null range disables editing.
                this.IsEnabled = shape?.HasTextFrame == MsoTriState.msoTrue;
                if (this.IsEnabled)
                {
                    Func<double, double> converter;
                    if (this.Parent.Unit == Unit.Inch)
                        converter = UnitConverter.PointToInch;
                    else
                        converter = UnitConverter.PointToCentimeter;

                    this.MarginLeft = converter.Invoke(shape.TextFrame.MarginLeft);
                    this.MarginRight = converter.Invoke(shape.TextFrame.MarginRight);
                    this.MarginTop = converter.Invoke(shape.TextFrame.MarginTop);
                    this.MarginBottom = converter.Invoke(shape.TextFrame.MarginBottom);
                }
                else
                {
                    // Setting null clears the display; the setters skip applying null values.
                    this.MarginLeft = null;
                    this.MarginRight = null;
                    this.MarginTop = null;
                    this.MarginBottom = null;
                }
            }
            catch (Exception)
            {
                // On any COM or conversion error, editing is disabled and the margin values are
                // left as they were.
                this.IsEnabled = false;
            }

            this._goOn = false;
        }

        private async void ApplyAsync()
        {
            if (this._goOn) return;
            this._goOn = true;

            // The apply runs inside the parent's undo-and-activate wrapper with a failure message.
            // Margin edits that arrive during the await return without applying because _goOn is
            // still set.
            await this.Parent.HandleWithUndoAndActive(this.ApplyInternal, "fail to apply margins");

            this._goOn = false;
        }

        private void ApplyInternal()
        {
            Func<double, double> converter;
            if (this.Parent.Unit == Unit.Inch)
                converter = UnitConverter.InchToPoint;
            else
                converter = UnitConverter.CentimeterToPoint;

            // Shapes without a text frame are skipped, and a null margin leaves that side
            // unchanged. For example, with Unit.Inch, MarginLeft 0.5 is converted by InchToPoint
            // and cast to float before being assigned.
            foreach (var shape in this.Parent.ShapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>())
            {
                if (shape.HasTextFrame != MsoTriState.msoTrue) continue;

                if (this._marginLeft.HasValue) shape.TextFrame.MarginLeft = (float) converter(this._marginLeft.Value);

                if (this._marginTop.HasValue) shape.TextFrame.MarginTop = (float) converter(this._marginTop.Value);

                if (this._marginRight.HasValue) shape.TextFrame.MarginRight = (float) converter(this._marginRight.Value);

                if (this._marginBottom.HasValue) shape.TextFrame.MarginBottom = (float) converter(this._marginBottom.Value);
            }
        }

        #endregion
    }
}
