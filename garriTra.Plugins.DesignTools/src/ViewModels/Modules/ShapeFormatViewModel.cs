/*
 * Keeps a panel's auto-size and word-wrap settings in step with the text frames of the shapes
 * selected in the parent view model, in both directions. When the parent reports a new ShapeRange,
 * ViewShape loads the last shape's settings into the bound properties. When a bound property is
 * set, Handle writes the new value to every shape in the range, inside the parent's
 * undo-and-activate wrapper. The shared _isUpdating flag keeps values loaded from a shape from
 * being written straight back.
 */
using garriTra.Helpers.ApplicationHelper;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.ShapeFormat;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class ShapeFormatViewModel : BasicViewModel
    {
        /// <summary>
        /// True while ViewShape reads from shapes or Handle writes to them; both methods return
        /// early when it is already set.
        /// </summary>
        private bool _isUpdating;
        private bool _isEnable;
        private bool _isWordWrap;
        private AutoSize _selectedAutoSizeType;

        /// <summary>
        /// Fixed at construction; it chooses between the TextFrame and TextFrame2 paths when
        /// writing.
        /// </summary>
        private readonly bool _isWps;

        private readonly List<AutoSize> _autoSizes;
        public bool IsWps => _isWps;
        public double Interval => 1;
        public List<AutoSize> AutoSizes => _autoSizes;
        private readonly Type _autoSizeType;
        public Type AutoSizeType => _autoSizeType;

        public AutoSize SelectedAutoSizeType
        {
            get => _selectedAutoSizeType;
            set
            {
                // SetProperty returns false for an unchanged value, so re-selecting the same
                // option writes nothing to the shapes.
                if (!SetProperty(ref _selectedAutoSizeType, value))
                {
                    return;
                }
                var type = value.Type;
                // When ViewShape sets this property, _isUpdating is already true, so Handle
                // returns without touching any shape.
                Handle(shape =>
               {
                   // Shapes without a text frame in a mixed selection are skipped instead of
                   // throwing.
                   if (shape.HasTextFrame != Microsoft.Office.Core.MsoTriState.msoTrue)
                   {
                       return;
                   }
                   // The same numeric Type value is cast to PpAutoSize for TextFrame here, or to
                   // the Office Core MsoAutoSize for TextFrame2 below.
                   if (IsWps)
                   {
                       shape.TextFrame.AutoSize = (PpAutoSize)value.Type;
                   }
                   else
                   {
                       shape.TextFrame2.AutoSize = (Microsoft.Office.Core.MsoAutoSize)type;
                   }
               });
            }
        }

        public bool IsWordWrap
        {
            get => _isWordWrap;
            set
            {
                if (!SetProperty(ref _isWordWrap, value))
                {
                    return;
                }
                var wordWrap = value ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                Handle(shape =>
                {
                    if (shape.HasTextFrame != Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        return;
                    }
                    if (IsWps)
                    {
                        shape.TextFrame.WordWrap = wordWrap;
                    }
                    else
                    {
                        shape.TextFrame2.WordWrap = wordWrap;
                    }
                });
            }
        }

        public bool IsEnabled
        {
            get => _isEnable;
            private set => SetProperty(ref _isEnable, value);
        }

        public ShapeFormatViewModel() : base(2, DesignToolsKind.ShapeFormat)
        {
            _autoSizeType = typeof(MsoAutoSize);
            _isWps = VersionHelper.GetVersion(Application) == garriTra.Helpers.ApplicationHelper.Version.WPS;
            // Builds one AutoSize wrapper per enum value, in Enum.GetValues order; ViewShape later
            // looks up the selected entry by its Type.
            _autoSizes = Enum.GetValues(typeof(MsoAutoSize)).OfType<MsoAutoSize>().Select(type => new AutoSize(type)).ToList();
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Without an application there is no subscription, so the panel never loads values
            // from a selection.
            if (Application is null)
            {
                return;
            }
            // Removing the handler before adding it keeps repeated initialisation from subscribing
            // twice and running ViewShape twice per selection change.
            ParentViewModel.PropertyChanged -= ParentViewModel_PropertyChanged;
            ParentViewModel.PropertyChanged += ParentViewModel_PropertyChanged;
        }

        public override Task FinalizeViewModel()
        {
            ParentViewModel.PropertyChanged -= ParentViewModel_PropertyChanged;
            return base.FinalizeViewModel();
        }

        private void ParentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ParentViewModel.ShapeRange))
            {
                return;
            }
            ViewShape();
        }
        private void ViewShape()
        {
            if (_isUpdating)
            {
                return;
            }
            _isUpdating = true;
            try
            {
                // With several shapes selected, only the last one is shown; a null or empty range
                // gives null and leaves the panel disabled.
                var shape = ParentViewModel.ShapeRange?.OfType<Shape>().LastOrDefault();
                IsEnabled = shape?.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue;
                if (shape is not null && IsEnabled)
                {
                    var type = (MsoAutoSize)shape.TextFrame2.AutoSize;
                    // FirstOrDefault yields null when no wrapper has a matching Type.
                    SelectedAutoSizeType = AutoSizes.FirstOrDefault(autoSize => autoSize.Type == type);
                    // Word wrap is read from TextFrame and auto-size from TextFrame2, whatever
                    // IsWps says.
                    IsWordWrap = shape.TextFrame.WordWrap == Microsoft.Office.Core.MsoTriState.msoTrue;
                    IsEnabled = true;
                }
            }
            catch (Exception)
            {
                // Any failure while reading disables the panel, and finally clears the flag so
                // later updates still run.
                IsEnabled = false;
            }
            finally
            {
                _isUpdating = false;
            }
        }

        /// <summary>
        /// Setters call this without waiting. The flag stays set across the await, so a property
        /// changed during a write is stored but not applied to the shapes.
        /// </summary>
        private async void Handle(Action<Shape> handle)
        {
            if (_isUpdating)
            {
                return;
            }
            _isUpdating = true;
            await ParentViewModel.HandleWithUndoAndActive(() =>
            {
                foreach (var shape in ParentViewModel.ShapeRange.OfType<Shape>())
                {
                    handle?.Invoke(shape);
                }
            }, "fail to apply shapes format");
            _isUpdating = false;
        }
    }
}
