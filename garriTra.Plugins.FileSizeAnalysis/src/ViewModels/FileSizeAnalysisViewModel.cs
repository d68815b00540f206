/*
 * Builds a tree of the size of each Open XML part in the active PowerPoint presentation, and can
 * sort that tree by size. When the dialog opens or is refreshed, it first makes sure the
 * presentation is saved. It then opens the saved file read-only and builds two top entries under a
 * progress dialog: slides first, then slide masters. The result replaces PartSizes on the UI
 * thread, and the first entry is selected. Sorting and expand-to-summary walk the tree the same
 * way, stopping at nodes whose children are all detail parts.
 */
using DocumentFormat.OpenXml.Packaging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Extensions;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using ControlsResources = garriTra.Controls.Properties.Resources;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.FileSizeAnalysis.Helpers;
using garriTra.Plugins.FileSizeAnalysis.Models;
using garriTra.Plugins.FileSizeAnalysis.Properties;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading.Tasks;
using PowerPointApplication = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.FileSizeAnalysis.ViewModels
{
    public class FileSizeAnalysisViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Chains to the main constructor with null coordinator, host and dialog model, so Header
        /// and ViewType are still set.
        /// </summary>
        public FileSizeAnalysisViewModel()
            : this(null, null, null)
        {

        }

        public FileSizeAnalysisViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            Header = Resources.RibbonButtonFileSizeAnalysis_Label;
            ViewType = typeof(FileSizeAnalysisView);
        }

        #region Public Properties

        public ObservableCollection<IOpenXmlPartSize> PartSizes
        {
            get { return _partSizes; }
            set { Set(() => PartSizes, ref _partSizes, value); }
        }

        public IOpenXmlPartSize SelectedPartSize
        {
            get { return _selectedPartSize; }
            set { Set(() => SelectedPartSize, ref _selectedPartSize, value); }
        }

        public bool IsSortedBySize
        {
            get { return _isSortedBySize; }
            set
            {
                // Set returns true only when the value actually changes, so re-sorting runs only
                // on a real toggle.
                if (Set(() => IsSortedBySize, ref _isSortedBySize, value)) Sort();
            }
        }

        #endregion Public Properties

        #region RelayCommand

        /// <summary>
        /// Each command is created on first access and cached in its backing field, so bindings
        /// always get the same instance.
        /// </summary>
        public RelayCommand ExpandToSummaryCommand => _expandToSummaryCommand ?? (_expandToSummaryCommand = new RelayCommand(ExpandToSummary, false));

        public RelayCommand<object> GoToPositionCommand => _goToPositionCommand ?? (_goToPositionCommand = new RelayCommand<object>(GoToPosition, false));

        public RelayCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new RelayCommand(Refresh, false));

        #endregion RelayCommand

        #region Public Methods

        /// <summary>
        /// Base initialization finishes before loading starts; being async void, the caller gets
        /// control back at the first await.
        /// </summary>
        public async override void InitializeViewModel()
        {
            base.InitializeViewModel();

            await InitializePartSize();
        }

        #endregion Public Methods

        #region RelayCommand ExpandToSummaryCommand Method

        private void ExpandToSummary()
        {
            if (PartSizes == null) return;
            foreach (var item in PartSizes)
            {
                ExpandToSummary(item);
            }
        }

        /// <summary>
        /// A node whose children are all OpenXmlDetailPartSize is collapsed, which hides its detail
        /// rows. Any other node is expanded and its children are visited. For example, the slides
        /// entry is expanded while each slide holding only details is collapsed. An empty child
        /// list also counts as all-detail, because All returns true for it.
        /// </summary>
        private void ExpandToSummary(IOpenXmlPartSize o)
        {
            if (o.Children == null) return;

            if (o.Children.All(size => (size as OpenXmlDetailPartSize) != null))
            {
                o.IsExpanded = false;
            }
            else
            {
                o.IsExpanded = true;
                foreach (var item in o.Children)
                {
                    ExpandToSummary(item);
                }
            }
        }

        #endregion RelayCommand ExpandToSummaryCommand Method

        #region RelayCommand<object> GoToPositionCommand Method

        /// <summary>
        /// Arguments that are not IOpenXmlPartSize are ignored through the as cast and the
        /// null-conditional call.
        /// </summary>
        private void GoToPosition(object o)
        {
            if (o == null) return;
            (o as IOpenXmlPartSize)?.GoToPosition(ActiveWindow);
        }

        #endregion RelayCommand<object> GoToPositionCommand Method

        #region RelayCommand RefreshCommand Method

        private async void Refresh()
        {
            // Reloading builds new entries, so the current sort choice is applied again
            // afterwards.
            await InitializePartSize();

            await InitializeGridValues();
        }

        #endregion RelayCommand RefreshCommand Method

        #region Async Method

        private async Task InitializePartSize()
        {
            // If GetPartSizes returns null because the save was declined, PartSizes keeps its
            // previous contents.
            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, ThisViewModel,
                ControlsResources.PleaseBePatient,
                ControlsResources.Loading,
                async (controller) =>
                {
                    var fileSizes = await GetPartSizes(ActivePresentation, controller);

                    if (fileSizes != null)
                    {
                        // The collection is bound to the view, so it is replaced on the UI thread
                        // rather than from the loading task.
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            PartSizes = new ObservableCollection<IOpenXmlPartSize>(fileSizes);
                            SelectedPartSize = PartSizes.FirstOrDefault();
                        });
                    }
                });
        }

        private async Task<List<IOpenXmlPartSize>> GetPartSizes(Presentation presentation, ProgressDialogController controller)
        {
            // Sizes are read from the file on disk, so an unsaved presentation must be saved
            // first. TrySave takes the prompt below, and a false result ends the load with null.
            if (await presentation.TrySave(SaveNotSavedPptx) == false)
                return null;

            var pptPath = presentation.FullName;
            var pptUri = new Uri(pptPath);

            // FullName must resolve to a local or UNC file path; any other location is rejected
            // with an exception.
            if (!pptUri.IsFile && !pptUri.IsUnc)
                throw new FileFormatException(pptUri, Resources.FileSizeAnalysis_OnlySupportLocalFile);

            try
            {
                // The package is opened read-only (false) and disposed on leaving the block. Both
                // entries are built inside it, while the parts are still readable.
                using (var presentationDocument = PresentationDocument.Open(pptPath, false))
                {
                    var fileSizes = new List<IOpenXmlPartSize>();

                    var mainPart = presentationDocument.PresentationPart;

                    // The progress title is changed before each step, so the user sees which part
                    // is being measured.
                    controller.SetTitle(Resources.FileSizeAnalysis_GetSlideSizeTitle);
                    var osSize = new OpenXmlSlidesPartSize(mainPart);

                    controller.SetTitle(Resources.FileSizeAnalysis_GetSlideMasterSizeTitle);
                    var smlSize = new OpenXmlSlideMastersPartSize(mainPart);

                    // Slides are added before masters, so InitializePartSize selects the slides
                    // entry by default.
                    fileSizes.Add(osSize);
                    fileSizes.Add(smlSize);

                    return fileSizes.ToList();
                }
            }
            catch (FileFormatException exc)
            {
                // The error is rethrown with an added line, keeping the original SourceUri and
                // inner exception.
                throw new FileFormatException(exc.SourceUri, $"{exc.Message}\n{Resources.FileSizeAnalysis_FileVersionIsLow}", exc.InnerException);
            }
        }

        private async void Sort()
        {
            await InitializeGridValues();
        }

        private void SortPartSizes()
        {
            if (PartSizes == null) return;

            // When sorting by size is off, null is passed, and each node's own Sort decides what
            // that means.
            var comparer = IsSortedBySize ? new PartSizeComparer() : null;

            foreach (var item in PartSizes)
            {
                Sort(item, comparer);
            }
        }

        /// <summary>
        /// Each node sorts its own children first. The walk then goes down only through children
        /// that are not all detail parts, so detail rows are reordered by their parent but never
        /// walked into.
        /// </summary>
        private void Sort(IOpenXmlPartSize o, IComparer x)
        {
            o.Sort(x);

            if (o.Children == null) return;

            if (o.Children.All(size => (size as OpenXmlDetailPartSize) != null)) return;

            foreach (var item in o.Children)
            {
                Sort(item, x);
            }
        }

        private async Task InitializeGridValues()
        {
            // SortPartSizes runs as the callback of the message helper, not directly.
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                    () => { SortPartSizes(); });
        }

        private async Task<MessageDialogResult> SaveNotSavedPptx()
        {
            // AffirmativeAndNegative offers two choices, and the chosen result goes back to
            // TrySave to decide whether saving goes ahead.
            return await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                                ControlsResources.Error,
                                ControlsResources.ErrorNotSaved,
                                MessageDialogStyle.AffirmativeAndNegative);
        }

        #endregion Async Method

        #region Implementation Fields

        private RelayCommand _expandToSummaryCommand;

        private RelayCommand<object> _goToPositionCommand;

        private RelayCommand _refreshCommand;

        /// <summary>
        /// Replaced as a whole on each load rather than edited in place.
        /// </summary>
        private ObservableCollection<IOpenXmlPartSize> _partSizes;

        private bool _isSortedBySize;

        private IOpenXmlPartSize _selectedPartSize;

        #endregion Implementation Fields
    }
}
