/*
 * Shows how the active presentation's file is made up by size, as two trees: one for slides and
 * one for slide masters. The trees are built by opening the file read-only with the Open XML SDK.
 * RefreshCommand runs ReloadPartSizes through Try, which reports progress to a busy-indicator
 * controller, and InitializeViewModel starts that refresh. Each reload rebuilds PartSizes and
 * gathers the default collection view of every Children list, so that IsSorted can add or clear a
 * descending Size sort on all of them. AddChildren sets which nodes start expanded, and
 * GoToPositionCommand passes a clicked node to GeneratorHelper.Navigate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Plugins.FileAnalytics.Helpers;
using garriTra.Plugins.FileAnalytics.Models;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace garriTra.Plugins.FileAnalytics.ViewModels
{
    public class FileAnalyticsViewModel : MetroFuncDialogModel
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Holds the default views of every non-null Children collection across all loaded trees.
        /// It is rebuilt on each reload, and it is the only set of views that sorting reaches.
        /// </summary>
        private readonly List<ICollectionView> _viewSource;

        private IMvxCommand _expandToSummaryCommand;
        private IMvxCommand<MouseButtonEventArgs> _goToPositionCommand;
        private bool _isSorted;
        private ObservableCollection<IOpenXmlPartSize> _partSizes;
        private IMvxCommand _refreshCommand;
        private IOpenXmlPartSize _selectedPartSize;

        public FileAnalyticsViewModel(ILogger logger)
        {
            _logger = logger;
            _partSizes = new ObservableCollection<IOpenXmlPartSize>();
            _viewSource = new List<ICollectionView>();
        }

        public ObservableCollection<IOpenXmlPartSize> PartSizes
        {
            get => _partSizes;
            set => SetProperty(ref _partSizes, value);
        }

        public IOpenXmlPartSize SelectedPartSize
        {
            get => _selectedPartSize;
            set => SetProperty(ref _selectedPartSize, value);
        }

        public bool IsSorted
        {
            get => _isSorted;
            // Ignores SetProperty's result, so assigning the same value still reapplies sorting;
            // the reload relies on this to sort newly gathered views.
            set
            {
                SetProperty(ref _isSorted, value);
                UpdateSortDescriptions();
            }
        }

        /// <summary>
        /// Walks every root so that each tree opens down to the level just above its detail leaves.
        /// </summary>
        public IMvxCommand ExpandToSummaryCommand =>
            _expandToSummaryCommand ??= new MvxCommand(() =>
            {
                foreach (var item in PartSizes)
                    AddChildren(item);
            });

        public IMvxCommand<MouseButtonEventArgs> GoToPositionCommand =>
            _goToPositionCommand ??= new MvxCommand<MouseButtonEventArgs>(e =>
            {
                // The DataContext comes from the parent element, not from the clicked element
                // itself. A source that is not a FrameworkElement does nothing.
                if (!(e.Source is FrameworkElement element))
                    return;
                if (element.TryFindParent<FrameworkElement>()?.DataContext is IOpenXmlPartSize size)
                    GeneratorHelper.Navigate(size, Application);
            });

        public IMvxCommand RefreshCommand => _refreshCommand ??= new MvxAsyncCommand(async () =>
        {
            await this.Try(ReloadPartSizes,
                Properties.Resources.FileAnalytics_Main_DataLoading);
        });

        /// <summary>
        /// If there is no list, because no presentation or path is available, the dialog closes. A
        /// load error is shown in a message dialog, and the dialog closes only when the user
        /// confirms it.
        /// </summary>
        private async Task ReloadPartSizes(BusyIndicatorDialogController controller)
        {
            try
            {
                controller.SetTitle(Properties.Resources.FileAnalytics_Main_DataLoading);
                controller.SetMessage(string.Empty);
                var list = GetPartSize(ActivePresentation, controller);
                if (list == null)
                {
                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
                    return;
                }

                // Both lists are cleared first, so views from an earlier load are no longer
                // touched by sort changes.
                PartSizes.Clear();
                _viewSource?.Clear();
                foreach (var part in list)
                {
                    PartSizes.Add(part);
                    // Collects the default view of every non-null Children in this part's
                    // tree, breadth-first; a node with no children yields an empty list, so the
                    // walk stops there. Sorting works only on views gathered here.
                    _viewSource?.AddRange(
                        MoreEnumerable.TraverseBreadthFirst(part, (IOpenXmlPartSize xmlPart) =>
                                (IEnumerable<IOpenXmlPartSize>) xmlPart.Children ?? new List<IOpenXmlPartSize>())
                            .Where(source => source.Children != null)
                            .Select(source => CollectionViewSource.GetDefaultView(source.Children)));
                }

                // Only the first root, the slides tree, gets its expansion state set on load.
                AddChildren(PartSizes.FirstOrDefault());
                // Reassigning the property reruns ApplySort over the views just gathered.
                IsSorted = IsSorted;
            }
            catch (Exception ex)
            {
                var result = await this.ShowMessageAsyncEx(Properties.Resources.FileAnalytics_Dialog_Content,
                    ex.Message, MessageDialogStyle.Affirmative, null);
                if (result == MessageDialogResult.Affirmative)
                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Execute is not awaited, so loading continues after initialization returns.
            RefreshCommand.Execute();
        }

        /// <summary>
        /// Returns null when the presentation or its FullName is null. Otherwise it returns the
        /// slides entry, then the slide masters entry, in that order. The document is disposed
        /// before any change to file attributes. A FileFormatException is rethrown as a plain
        /// Exception with guidance text appended, which ReloadPartSizes then displays.
        /// </summary>
        private List<IOpenXmlPartSize> GetPartSize(Presentation presentation, BusyIndicatorDialogController a)
        {
            var path = presentation?.FullName;
            if (path == null)
                return default;
            try
            {
                var list = new List<IOpenXmlPartSize>();
                using (var presentationDocument = PresentationDocument.Open(path, false))
                {
                    var presentationPart = presentationDocument.PresentationPart;
                    a.SetMessage(Properties.Resources.FileAnalytics_Main_AnalysisSlide);
                    var item = new OpenXmlSlidesPartSize(presentationPart);
                    list.Add(item);
                    a.SetMessage(Properties.Resources.FileAnalytics_Main_AnalysisSlideMaster);
                    var item1 = new OpenXmlSlideMastersPartSize(presentationPart);
                    list.Add(item1);
                }

                // Remote paths skip removal of the read-only attribute. For local files, a failure
                // to remove it is only logged and does not stop the result.
                if (FileHelper.IsRemotePath(path))
                    return list.ToList();

                try
                {
                    FileHelper.RemoveReadOnly(path);
                }
                catch (Exception ex)
                {
                    _logger.LogInformation(ex, "'{Path}'文件清除只读异常");
                }

                return list.ToList();
            }
            catch (FileFormatException e)
            {
                throw new Exception(e.Message + Properties.Resources.FileAnalytics_Main_AnalysisSlideMaster_ErrorGuide +
                                    Properties.Resources.FileAnalytics_Main_AnalysisSlideMaster_Practice);
            }
        }

        /// <summary>
        /// Works recursively. A node whose children are all detail entries is collapsed and not
        /// descended into; since All is true on an empty list, a node with an empty Children list
        /// is collapsed too. Slide nodes stay collapsed, but their children are still visited. For
        /// example, a root whose slides hold only details is expanded, while each slide under it is
        /// collapsed.
        /// </summary>
        private void AddChildren(IOpenXmlPartSize size)
        {
            if (size?.Children == null)
                return;
            if (size.Children.All(source => source is OpenXmlDetailPartSize))
            {
                size.IsExpanded = false;
                return;
            }

            size.IsExpanded = !(size is OpenXmlSlidePartSize);
            foreach (var source in size.Children) AddChildren(source);
        }

        private void UpdateSortDescriptions()
        {
            _viewSource?.ForEach(ApplySort);
        }

        private void ApplySort(ICollectionView view)
        {
            // Sorts by the Size property name, largest first. Turning sorting off clears every
            // sort description on the view, not just this one.
            if (_isSorted)
                view.SortDescriptions.Add(new SortDescription(nameof(IOpenXmlPartSize.Size),
                    ListSortDirection.Descending));
            else
                view.SortDescriptions.Clear();
        }
    }
}
