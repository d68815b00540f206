/*
 * View model for a PowerPoint dialog that strips chosen kinds of content from the active
 * presentation. On initialization it builds five cleaner elements, restores their checked state
 * from saved settings, then counts matching items across all designs, slides and shapes under a
 * progress dialog. Applying opens an undo entry, lets each checked element clean every design,
 * then each slide in Slides together with its shapes, and afterwards recounts and saves the
 * checked states. Counting reads every slide of the presentation, while cleaning reads only the
 * Slides property, which the caller must set before applying.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.AsyncHelper;
using garriTra.Plugins.CompressPresentation.Models.CompressPresentation;
using garriTra.Plugins.CompressPresentation.Properties;
using garriTra.Plugins.CompressPresentation.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Application = Microsoft.Office.Interop.PowerPoint.Application;


namespace garriTra.Plugins.CompressPresentation.ViewModels.CompressPresentation
{
    public class CompressPresentationViewModel : MetroFuncWindowModel
    {
        /// <summary>
        /// Slides that the clean pass visits, set from outside; counting ignores it and uses every
        /// slide of the presentation.
        /// </summary>
        private IEnumerable<Slide> _slides;
        /// <summary>
        /// Cleaner elements; their order is the order in which each one is offered a design, shape
        /// or slide.
        /// </summary>
        private ObservableCollection<CompressPresentationBase> _compressPresentationViewElements;
        private RelayCommand _applyCommand;

        public CompressPresentationViewModel() : this(null) { }

        /// <summary>
        /// The parameterless constructor passes null here.
        /// </summary>
        public CompressPresentationViewModel(IDialogCoordinator dialogCoordinator = null) : base(dialogCoordinator)
        {
            Header  = Properties.Resources.RibbonButtonCompressPresentation_Label;
            ContentType = typeof(CompressPresentationView);
        }

        public IEnumerable<Slide> Slides
        {
            get { return _slides; }
            set { Set(() => Slides, ref _slides, value); }
        }

        public ObservableCollection<CompressPresentationBase> CompressPresentationViewElements
        {
            get { return _compressPresentationViewElements; }
            set { Set(() => CompressPresentationViewElements, ref _compressPresentationViewElements, value); }
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public RelayCommand ApplyCommand => _applyCommand ?? (_applyCommand = new RelayCommand(ExecuteApplyCommand));

        private async void ExecuteApplyCommand()
        {
            // The undo entry is opened before any change, ahead of the awaited cleaning.
            UndoHelper.NewUndoEntry(Application);
            await CompressPresentation();
        }

        public override void InitializeViewModel(Application application)
        {
            base.InitializeViewModel(application);
            // Slide bounds in points from the origin, handed to the off-slide element, e.g. a 960
            // by 540 slide gives Rect(0, 0, 960, 540).
            var rect = new Rect(0, 0, ActivePresentation.PageSetup.SlideWidth, ActivePresentation.PageSetup.SlideHeight);
            CompressPresentationViewElements = new ObservableCollection<CompressPresentationBase>(new CompressPresentationBase[]
            {
                new CompressPresentationLayout(),
                new CompressPresentationAnimation(),
                new CompressPresentationInvisibleContent(),
                new CompressPresentationOffSlideContent(rect),
                new CompressPresentationNote()
            });
            // Must follow the construction above, because saved entries are matched against these
            // elements by type.
            LoadSettings();
            RefreshCountAsync();
        }

        private async void RefreshCountAsync()
        {
            // An empty or read-only presentation gets no count and no progress dialog.
            if (ActivePresentation.Slides.Count == 0 || ActivePresentation.ReadOnly == MsoTriState.msoTrue) return;
            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, this, garriTra.Controls.Properties.Resources.Loading, garriTra.Controls.Properties.Resources.PleaseBePatient, controller =>
            {
                RefreshCount();
            }, "error to load compress presentation");
        }

        /// <summary>
        /// Resets every total to zero, then adds each element's Count for every design, every slide
        /// and every shape directly on a slide, and finally lets each element format its count
        /// text.
        /// </summary>
        private void RefreshCount()
        {
            foreach (var compressPresentationViewElement in CompressPresentationViewElements)
                compressPresentationViewElement.TotalCount = 0;

            var slides = ActivePresentation.Slides.Cast<Slide>();
            foreach (var design in ActivePresentation.Designs.Cast<Design>())
                foreach (var compressPresentationViewElement in CompressPresentationViewElements)
                    compressPresentationViewElement.TotalCount += compressPresentationViewElement.Count(design);

            foreach (var slide in slides)
            {
                foreach (var compressPresentationViewElement in CompressPresentationViewElements)
                    compressPresentationViewElement.TotalCount += compressPresentationViewElement.Count(slide);

                // Only the slide's own Shapes collection is walked here.
                foreach (Shape shape in slide.Shapes)
                    foreach (var compressPresentationViewElement in CompressPresentationViewElements)
                        compressPresentationViewElement.TotalCount += compressPresentationViewElement.Count(shape);
            }
            foreach (var compressPresentationViewElement in CompressPresentationViewElements)
                compressPresentationViewElement.CountStringFormat();
        }


        private async Task CompressPresentation()
        {
            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, this, garriTra.Controls.Properties.Resources.Applying, garriTra.Controls.Properties.Resources.PleaseBePatient, async controller =>
            {
                var designs = ActivePresentation.Designs.Cast<Design>().ToList();
                // With nothing checked, no cleaning happens, but the recount and the saving below
                // still run.
                var selectedCompressPresentationViewElements = CompressPresentationViewElements.Where(element => element.IsChecked).ToList();
                if (selectedCompressPresentationViewElements.Any())
                {
                    // Designs are walked last to first over a list taken before any cleaning
                    // starts.
                    for (var index = designs.Count - 1; index >= 0; index--)
                    {
                        var design = designs[index];
                        foreach (var compressPresentationViewElement in selectedCompressPresentationViewElements)
                            compressPresentationViewElement.TryClean(design);
                    }
                    var slides = Slides.ToList();
                    for (var index = slides.Count - 1; index >= 0; index--)
                    {
                        var slide = slides[index];
                        // Shapes are copied into a list first, so removing one while cleaning does
                        // not change what is iterated.
                        var shapes = slide.Shapes.Cast<Shape>().ToList();
                        for (var sIndex = shapes.Count - 1; sIndex >= 0; sIndex--)
                        {
                            var shape = shapes[sIndex];
                            foreach (var compressPresentationViewElement in selectedCompressPresentationViewElements)
                                compressPresentationViewElement.TryClean(shape);
                        }
                        // The slide itself is offered to the elements only after all of its
                        // shapes.
                        foreach (var compressPresentationViewElement in selectedCompressPresentationViewElements)
                            compressPresentationViewElement.TryClean(slide);
                        // Briefly yields so the progress dialog can update between slides.
                        await Task.Delay(1);
                        // Fraction of slides done: with 4 slides the first pass (index 3) reports
                        // 0.25 and the last (index 0) reports 1.0.
                        controller.SetProgress((slides.Count - index)*1.0/slides.Count);
                    }
                }

                // Counting below has no progress of its own, so the bar switches to indeterminate.
                controller.SetIndeterminate();
                RefreshCount();
                SaveSettings();
            }, "error to compress presentation");
        }

        private void SaveSettings()
        {
            // Stores the whole element collection under the CompressPresentationSettings key.
            garriTra.Helpers.SettingsHelper.SettingsHelper.SaveSettings(Settings.Default, "CompressPresentationSettings", CompressPresentationViewElements, true);
        }

        private void LoadSettings()
        {
            try
            {
                var settings = garriTra.Helpers.SettingsHelper.SettingsHelper.LoadSettings<ObservableCollection<CompressPresentationBase>>(Settings.Default, "CompressPresentationSettings", true);
                // Without saved entries the elements keep their default checked state.
                if (settings == null || settings.Count <= 0) return;
                foreach (var setting in settings)
                {
                    // Saved entries are matched by runtime type; an entry whose type has no
                    // element is skipped, and only IsChecked is copied.
                    var element = CompressPresentationViewElements.FirstOrDefault(compressPresentationViewElement => setting.GetType() == compressPresentationViewElement.GetType());
                    if (element != null) element.IsChecked = setting.IsChecked;
                }
            }
            catch (Exception)
            {
                // Any failure while loading clears the stored value, so the next load finds no
                // saved entries.
                Settings.Default.CompressPresentationSettings = null;
            }
        }
    }
}
