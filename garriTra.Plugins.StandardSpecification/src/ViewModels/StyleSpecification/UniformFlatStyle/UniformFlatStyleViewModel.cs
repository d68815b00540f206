/*
 * View model for a window that applies the user's selected flat styles to every shape on a set of
 * PowerPoint slides. The constructor builds a FlatFactory and copies its styles into the bound
 * collection. Assigning Slides re-evaluates whether ApplyCommand can run. Running the command
 * walks each slide's shapes, including the members of groups, applies each selected style in turn,
 * releases the COM references and reports progress in a progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Plugins.StandardSpecification.Properties;
using garriTra.Plugins.StandardSpecification.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using ControlsResources = garriTra.Controls.Properties.Resources;

namespace garriTra.Plugins.StandardSpecification.ViewModels.StyleSpecification.UniformFlatStyle
{
    public partial class UniformFlatStyleViewModel : MetroFuncWindowModel
    {
        public UniformFlatStyleViewModel() : this(null)
        {
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public UniformFlatStyleViewModel(IDialogCoordinator dialogCoordinator=null) : base(dialogCoordinator)
        {
            // The copied collection holds the factory's style objects, and selection is read back
            // from the factory at apply time.
            FlatStyleShapeRangeType = typeof (FlatType);
            _flatFactory = new FlatFactory();

            _flatStyles = new ObservableCollection<FlatStyle>(_flatFactory.FlatStyles);

            Header = Resources.UniformFlatStyle;
            ContentType = typeof (UniformFlatStyleView);
          
        }

        public ObservableCollection<FlatStyle> FlatStyles
        {
            get { return _flatStyles; }
            set { Set(()=>FlatStyles,ref _flatStyles,value); }
        }

        public IEnumerable<Slide> Slides
        {
            get { return _slides; }
            set
            {
                // Set returns true only when the value changed, so the button state is refreshed
                // only then.
                if (Set(() => Slides, ref _slides, value))
                    ApplyCommand.RaiseCanExecuteChanged();
            }
        }

        public RelayCommand ApplyCommand
        {
            get
            {
                // Created once on first access; later reads return the same command.
                return _applyCommand ?? (_applyCommand = new RelayCommand(ExecuteApplyCommand, CanExecuteApplyCommand));
            }
        }

        private bool CanExecuteApplyCommand()
        {
            return Application != null && Slides != null && Slides.Any();
        }

        private async void ExecuteApplyCommand()
        {
            if (Slides == null)
                return;

            await DialogCoordinator.ShowSimpleProgressAsync( this, ControlsResources.Applying, ControlsResources.PleaseBePatient, controller =>
            {
                // Selection comes from the factory's list, so replacing the FlatStyles property
                // does not change which styles are applied.
                var flatStyles = _flatFactory.FlatStyles.Where(s => s.IsSelected).ToList();

                var total = Slides.Count();
                var datas = Slides.ToList();
                // Progress is the fraction of slides done: with 4 slides, it reads 0.25 after the
                // first.
                for (var i = 0; i < total; i++)
                {
                    foreach (var shape in datas[i].Shapes.Cast<Shape>())
                    {
                        if (shape.Type == MsoShapeType.msoGroup)
                        {
                            foreach (var subShape in shape.GroupItems.Cast<Shape>())
                            {
                                ApplyFlatStyles(flatStyles, subShape);
                            }
                        }
                        // This must follow the group loop, because ApplyFlatStyles releases the
                        // shape's COM object.
                        ApplyFlatStyles(flatStyles, shape);

                    }
                    Marshal.ReleaseComObject(datas[i]);

                    controller.SetProgress((i+1.0)/total);
                }
            },"Falt shape failed.");
        }

        private static void ApplyFlatStyles(List<FlatStyle> flatStyles, Shape shape)
        {
            foreach (var style in flatStyles)
            {
                style.Apply(shape);
            }
            // The shape's COM reference is released here, so callers must not use the shape after
            // this call.
            Marshal.ReleaseComObject(shape);
        }
    }
}
