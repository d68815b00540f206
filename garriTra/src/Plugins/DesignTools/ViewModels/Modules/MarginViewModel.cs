/*
 * A margin editor for the text frames of the selected PowerPoint shapes, working as a module under
 * a parent design-tools view model. When the parent's selection or unit changes, it reads the four
 * margins of the last selected shape and shows them in centimeters or inches. When the user edits
 * a margin or runs the clear or reset command, it converts the values back to points and writes
 * them to every selected shape, inside the parent's undo handling. The isResetMargins flag is
 * shared by the read and write paths so that neither one triggers the other.
 */
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers;
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Themes.Extensions.Controls;
using MvvmCross.Commands;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class MarginViewModel : BasicViewModel
    {
        /// <summary>
        /// Guard flag set while margins are being read from or written to shapes; while it is true,
        /// SetPropertyOfSelectedShapes and OnSelectedShapeChangedInvoke return at once, which stops
        /// a read from writing back and a write from reloading.
        /// </summary>
        bool isResetMargins;

        bool isEnabled;
        double? marginLeft;
        double? marginRight;
        double? marginTop;
        double? marginBottom;

        IMvxCommand removeMarginsCommand;
        IMvxCommand resetMarginsCommand;

        readonly double unitInterval = 0.01;
        /// <summary>
        /// Never assigned, so it stays at its default of 0.
        /// </summary>
        readonly int unitMinimum;


        public MarginViewModel() : base(DesignToolsKind.Margin, ApplicationHelper.Version.PowerPoint2003, 2)
        {
            // Reading the command properties here creates both commands, so they exist from
            // construction on.
            Buttons.Add(new TitleCommandButton(PackIconKind.Delete, "Cleaning", RemoveMarginsCommand));
            Buttons.Add(new TitleCommandButton(PackIconKind.Redo, "Reset", ResetMarginsCommand));
        }


        public double UnitInterval
        {
            get
            {
                return this.unitInterval;
            }
        }
        public int UnitMinimum
        {
            get
            {
                return this.unitMinimum;
            }
        }

        public double? MarginLeft
        {
            get
            {
                return this.marginLeft;
            }
            set
            {
                // SetProperty returns false when the value is unchanged, so equal values cause no
                // write to the shapes.
                if (this.SetProperty(ref this.marginLeft, value) is false) return;

                // Null means no text-frame shape is selected; the field is cleared for display
                // without touching any shape.
                if (value.HasValue is false) return;
                this.SetPropertyOfSelectedShapes();
            }
        }
        public double? MarginRight
        {
            get
            {
                return this.marginRight;
            }
            set
            {
                if (this.SetProperty(ref this.marginRight, value) is false) return;

                if (value.HasValue is false) return;
                this.SetPropertyOfSelectedShapes();
            }
        }
        public double? MarginTop
        {
            get
            {
                return this.marginTop;
            }
            set
            {
                if (this.SetProperty(ref this.marginTop, value) is false) return;

                if (value.HasValue is false) return;
                this.SetPropertyOfSelectedShapes();
            }
        }
        public double? MarginBottom
        {
            get
            {
                return this.marginBottom;
            }
            set
            {
                if (this.SetProperty(ref this.marginBottom, value) is false) return;

                if (value.HasValue is false) return;
                this.SetPropertyOfSelectedShapes();
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            private set
            {
                if (this.SetProperty(ref this.isEnabled, value) is false) return;

                // Commands are enabled only while a text frame is selected, so the buttons are
                // told to re-query CanExecute.
                this.RemoveMarginsCommand.RaiseCanExecuteChanged();
                this.ResetMarginsCommand.RaiseCanExecuteChanged();
            }
        }

        public IMvxCommand RemoveMarginsCommand
        {
            get
            {
                return this.removeMarginsCommand ?? (
                    this.removeMarginsCommand = new MvxCommand(this.RemoveMarginsInvoke, this.CanRemoveMargins)
                );
            }
        }
        public IMvxCommand ResetMarginsCommand
        {
            get
            {
                return this.resetMarginsCommand ?? (
                    this.resetMarginsCommand = new MvxCommand(this.ResetMarginsInvoke, this.CanResetMargins)
                );
            }
        }


        private void RemoveMarginsInvoke()
        {
            // The fields are set directly rather than through the properties, which would each
            // start their own shape write; the shapes are written once at the end instead.
            this.marginLeft = 0;
            this.marginRight = 0;
            this.marginTop = 0;
            this.marginBottom = 0;
            this.RaisePropertyChanged(nameof(this.MarginLeft));
            this.RaisePropertyChanged(nameof(this.MarginRight));
            this.RaisePropertyChanged(nameof(this.MarginTop));
            this.RaisePropertyChanged(nameof(this.MarginBottom));
            this.SetPropertyOfSelectedShapes();
        }
        private bool CanRemoveMargins()
        {
            return this.IsEnabled;
        }

        private void ResetMarginsInvoke()
        {
            // Without a parent there is no unit to convert into and no selection to write to.
            if (this.ParentViewModel is null) return;

            Func<double, double> unitConverter = this.ParentViewModel.Unit != Unit.Inch ?
                UnitConverter.PointToCentimeter :
                (Func<double, double>)UnitConverter.PointToInch
            ;

            // Defaults are given in points (7.2 for left and right, 3.6 for top and bottom) and
            // converted into the display unit, because the fields always hold display-unit values.
            double marginLeftRight = unitConverter(7.2);
            double marginTop = unitConverter(3.6);

            this.marginLeft = marginLeftRight;
            this.marginRight = marginLeftRight;
            this.marginTop = marginTop;
            this.marginBottom = marginTop;
            this.RaisePropertyChanged(nameof(this.MarginLeft));
            this.RaisePropertyChanged(nameof(this.MarginRight));
            this.RaisePropertyChanged(nameof(this.MarginTop));
            this.RaisePropertyChanged(nameof(this.MarginBottom));
            this.SetPropertyOfSelectedShapes();
        }
        private bool CanResetMargins()
        {
            return this.IsEnabled;
        }


        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            if (this.ParentViewModel != null)
            {
                // Removing the handler before adding it keeps a single subscription if
                // initialization runs more than once.
                this.ParentViewModel.PropertyChanged -= this.OnSelectedShapePropertyChanged;
                this.ParentViewModel.PropertyChanged += this.OnSelectedShapePropertyChanged;
            }
        }
        public override Task FinalizeViewModel()
        {
            if (this.ParentViewModel != null)
            {
                // Unsubscribing keeps the parent from holding this module alive and calling into
                // it after finalization.
                this.ParentViewModel.PropertyChanged -= this.OnSelectedShapePropertyChanged;
            }

            return base.FinalizeViewModel();
        }

        private void OnSelectedShapePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            string name = e.PropertyName;
            // A unit change also reloads, so the shown numbers are converted again from the
            // shape's point values into the new unit.
            if (name == nameof(DesignToolsViewModel.ShapeRange) ||
                name == nameof(DesignToolsViewModel.Unit))
            {
                this.OnSelectedShapeChangedInvoke();
            }
        }


        private void OnSelectedShapeChangedInvoke()
        {
            if (this.ParentViewModel is null) return;
            // Returns while this module is itself writing margins, so its own edit does not reload
            // the fields in the middle of the write.
            if (this.isResetMargins) return;

            this.isResetMargins = true;

            try
            {
                // Setting the flag here makes the property setters below skip
                // SetPropertyOfSelectedShapes, so values read from a shape are not written back to
                // the selection.
                ShapeRange selectedShapes = this.ParentViewModel.ShapeRange;

                // Only the last shape in the selection supplies the shown values; OfType filters
                // the COM range to Shape objects.
                Shape shape = selectedShapes?.OfType<Shape>()?.LastOrDefault();

                // With no shape the comparison is false, so an empty selection disables editing
                // and the commands.
                this.IsEnabled = shape?.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue;

                if (this.IsEnabled)
                {
                    Func<double, double> furConverer;
                    if (this.ParentViewModel.Unit != Unit.Inch)
                    {
                        furConverer = UnitConverter.PointToCentimeter;
                    }
                    else
                    {
                        furConverer = UnitConverter.PointToInch;
                    }

                    // Every unit except Inch is treated as centimeters; the shape stores points.
                    this.MarginLeft = furConverer(shape.TextFrame.MarginLeft);
                    this.MarginTop = furConverer(shape.TextFrame.MarginTop);
                    this.MarginRight = furConverer(shape.TextFrame.MarginRight);
                    this.MarginBottom = furConverer(shape.TextFrame.MarginBottom);
                }
                else
                {
                    this.MarginLeft = null;
                    this.MarginTop = null;
                    this.MarginRight = null;
                    this.MarginBottom = null;
                }
            }
            catch (Exception)
            {
                // Any failure while reading the selection disables editing; the flag is still
                // cleared below because the exception is caught.
                this.IsEnabled = false;
            }

            this.isResetMargins = false;
        }

        /// <summary>
        /// The method is async void, so callers do not wait for it; the flag stays set across the
        /// await, which blocks reloads during the write.
        /// </summary>
        private async void SetPropertyOfSelectedShapes()
        {
            if (this.ParentViewModel is null) return;
            if (this.isResetMargins) return;

            this.isResetMargins = true;

            // SetMargins runs through the parent's handler under the "SetMargins" label, which
            // groups the change for undo.
            await this.ParentViewModel.HandleWithUndoAndActive(this.SetMargins, "SetMargins");

            this.isResetMargins = false;
        }

        private void SetMargins()
        {
            // The reverse of the read conversion: display-unit values become points; Inch uses
            // InchToPoint and every other unit uses CentimeterToPoint.
            Func<double, double> unitConverter = this.ParentViewModel.Unit != Unit.Inch ?
                UnitConverter.CentimeterToPoint :
                (Func<double, double>)UnitConverter.InchToPoint
            ;

            // Writes go to every shape in the selection, not only the last one whose values are
            // shown.
            foreach (Shape item in this.ParentViewModel.ShapeRange.OfType<Shape>())
            {
                SetMargins(item, this.marginLeft, this.marginTop, this.marginRight, this.marginBottom, unitConverter);
            }
        }
        static void SetMargins(Shape shape, double? left, double? top, double? right, double? bottom, Func<double, double> converter)
        {
            // Shapes without a text frame in a mixed selection are skipped rather than failing the
            // whole write.
            if (shape.HasTextFrame != Microsoft.Office.Core.MsoTriState.msoTrue) return;

            // Null margins leave that side of the shape unchanged; the converted double is
            // narrowed to float for the PowerPoint property.
            if (left.HasValue) shape.TextFrame.MarginLeft = (float)converter(left.Value);
            if (top.HasValue) shape.TextFrame.MarginTop = (float)converter(top.Value);
            if (right.HasValue) shape.TextFrame.MarginRight = (float)converter(right.Value);
            if (bottom.HasValue) shape.TextFrame.MarginBottom = (float)converter(bottom.Value);
        }
    }
}
