/*
 * View model for a shape-format panel that shows the text auto-size and word-wrap settings of the
 * last selected shape and writes user changes back to every shape in the parent's selection. When
 * the parent reports a new ShapeRange, ResetHandle reads the last shape into SelectedAutoSizeType
 * and IsWordWrap. The setters of those properties route through Handle, which applies one action
 * to each selected shape inside the parent's HandleWithUndoAndActive call. The shared
 * _isFormatting flag stops either path from starting while the other runs. InitializeViewModel
 * attaches the selection handler and FinalizeViewModel detaches it.
 */
using garriTra.Helpers.ApplicationHelper;
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using garriTra.Helpers;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.ShapeFormat;
using garriTra.Themes.Extensions.Controls;
using MsoAutoSize = garriTra.Plugins.DesignTools.Models.ShapeFormat.MsoAutoSize;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class ShapeFormatViewModel : BasicViewModel
    {
        private readonly bool _isWps;
        private readonly List<AutoSize> _autoSizes;
        private readonly Type _autoSizeType;

        private IMvxCommand _clearTextCommand;
        /// <summary>
        /// Guard shared by ResetHandle and Handle; while true, setter changes made during a read
        /// are not written back to the shapes.
        /// </summary>
        private bool _isFormatting;
        private bool _isEnabled;
        private bool _isWordWrap;
        private AutoSize _selectedAutoSizeType;

        #region Properties

        public bool IsWps => _isWps;

        public double Interval => 1;

        public List<AutoSize> AutoSizes => _autoSizes;

        public Type AutoSizeType => _autoSizeType;

        public AutoSize SelectedAutoSizeType
        {
            get { return _selectedAutoSizeType; }
            set
            {
                // SetProperty returns false when the value is unchanged, so re-selecting the same
                // entry writes nothing.
                if (!SetProperty(ref _selectedAutoSizeType, value))
                    return;

                if (value == null)
                    return;

                // The local enum value is cast to Office's MsoAutoSize by its numeric value.
                var autoSizeValue = (Microsoft.Office.Core.MsoAutoSize)value.Type;
                Handle(shape =>
                {
                    if (shape.HasTextFrame != MsoTriState.msoTrue)
                        return;

                    // Under WPS the older TextFrame is written with the value cast to PpAutoSize;
                    // otherwise TextFrame2 is used.
                    if (IsWps)
                    {
                        shape.TextFrame.AutoSize = (PpAutoSize)value.Type;
                        return;
                    }

                    shape.TextFrame2.AutoSize = autoSizeValue;
                });
            }
        }

        public bool IsWordWrap
        {
            get { return _isWordWrap; }
            set
            {
                if (!SetProperty(ref _isWordWrap, value))
                    return;

                // The bool is turned into the tri-state the interop expects, since word wrap is
                // not a plain bool there.
                var isWordWrap = value ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                Handle(shape =>
                {
                    if (shape.HasTextFrame != MsoTriState.msoTrue)
                        return;

                    if (IsWps)
                    {
                        shape.TextFrame.WordWrap = isWordWrap;
                        return;
                    }

                    shape.TextFrame2.WordWrap = isWordWrap;
                });
            }
        }

        public bool IsEnabled { get { return _isEnabled; } private set { SetProperty(ref _isEnabled, value); } }

        public IMvxCommand ClearTextCommand => _clearTextCommand ?? (_clearTextCommand = new MvxCommand(ClearText, CanClearText));

        #endregion

        public ShapeFormatViewModel() : base(DesignToolsKind.ShapeFormat, ApplicationHelper.Version.PowerPoint2003, 2)
        {
            // If Application is null the comparison is false, so the model behaves as non-WPS.
            _isWps = Application?.GetVersion() == ApplicationHelper.Version.Wps;
            // Builds one AutoSize entry for each value of the local MsoAutoSize enum, in
            // declaration order.
            _autoSizes = Enum.GetValues(typeof(MsoAutoSize)).OfType<MsoAutoSize>().Select(type => new AutoSize(type)).ToList();
            _autoSizeType = typeof(MsoAutoSize);
            Buttons.Add(new TitleCommandButton(PackIconKind.Eraser, null, ClearTextCommand));
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            if (ParentViewModel == null)
                return;

            // Removing before adding keeps a single subscription if InitializeViewModel runs more
            // than once.
            ParentViewModel.PropertyChanged -= this.OnViewModelPropertyChanged;
            ParentViewModel.PropertyChanged += this.OnViewModelPropertyChanged;
        }

        public override Task FinalizeViewModel()
        {
            if (ParentViewModel == null)
                return Task.CompletedTask;
            ParentViewModel.PropertyChanged -= this.OnViewModelPropertyChanged;
            return base.FinalizeViewModel();
        }

        private void ClearText()
        {
            // Only a null parent or shape range is checked.
            if (ParentViewModel?.ShapeRange == null)
                return;

            // OfType skips any items in the range that are not Shape objects.
            var shapeRange = ParentViewModel.ShapeRange.OfType<Shape>();
            foreach (var shape in shapeRange)
            {
                if (shape.HasTextFrame != MsoTriState.msoTrue)
                    continue;

                shape.TextFrame.TextRange.Delete();
            }
        }

        private bool CanClearText()
        {
            // The command is enabled only while the current selection's last shape has a text
            // frame.
            return IsEnabled;
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only ShapeRange changes reload the panel; other parent property changes are ignored.
            if (args.PropertyName != nameof(ParentViewModel.ShapeRange))
                return;
            ResetHandle();
        }

        private void ResetHandle()
        {
            if (_isFormatting)
                return;

            if (ParentViewModel == null)
                return;

            _isFormatting = true;

            try
            {
                var shapeRange = ParentViewModel.ShapeRange;
                // The last shape in the selection stands for the whole selection when showing
                // values.
                var shape = shapeRange?.OfType<Shape>().LastOrDefault();

                IsEnabled = shape != null && shape.HasTextFrame == MsoTriState.msoTrue;
                if (shape != null && _isEnabled)
                {
                    // The auto-size value is read through TextFrame2 on every host, including WPS.
                    var autoSizeType = (MsoAutoSize)shape.TextFrame2.AutoSize;
                    // These setters run while _isFormatting is true, so their calls to Handle
                    // return at once and only the displayed values change.
                    SelectedAutoSizeType = AutoSizes.FirstOrDefault(autoSize => autoSize.Type == autoSizeType);
                    IsWordWrap = shape.TextFrame.WordWrap == MsoTriState.msoTrue;
                    IsEnabled = true;
                }
            }
            catch (Exception)
            {
                // Any exception while reading the shape disables the panel instead of propagating.
                IsEnabled = false;
            }

            _isFormatting = false;
        }

        private async void Handle(Action<Shape> handle)
        {
            if (_isFormatting)
                return;

            if (ParentViewModel == null)
                return;

            _isFormatting = true;

            // Each shape gets the action inside the parent's HandleWithUndoAndActive call, and the
            // guard is cleared only after that call completes.
            await ParentViewModel.HandleWithUndoAndActive(() =>
            {
                var shapeRange = ParentViewModel.ShapeRange.OfType<Shape>();
                foreach (var shape in shapeRange)
                {
                    handle?.Invoke(shape);
                }
            });

            _isFormatting = false;
        }
    }
}
