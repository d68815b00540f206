/*
 * Drives a dialog that scores the active PowerPoint presentation against six rating items and
 * switches between default, scanning and results child views. InitializeViewModel builds the three
 * child view models once, links each back to this parent, and selects the one whose ScannedKind
 * matches SelectScannedKind. The rating command moves to the scanning view, then opens the file
 * read-only with Open XML and runs each item in list order. While it runs, it updates Progress,
 * ShowValue and CurrentRatingItem for binding. When it finishes, it starts a usage report without
 * awaiting it and shows the results view.
 */
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using garriTra.Plugins.PresentationRating.Model;
using System.Collections.ObjectModel;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Models.Client.Session;
using garriTra.Plugins.PresentationRating.Helpers;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using MvvmCross;


namespace garriTra.Plugins.PresentationRating.ViewModels
{
    public class PresentationRatingViewModel : MetroFuncDialogModel
    {
        private RatingItem _currentRatingItem;
        private IMvxCommand<RatingItem> _getItemHelpCommand;
        private ObservableCollection<BasicPresentationRatingViewModel> _presentationRatingModels;
        private double _progress;
        private string _ratingButtonContent;
        private IMvxCommand _ratingCommand;
        private ObservableCollection<RatingItem> _ratingItems;
        private ScannedKind _selectScannedKind;
        private BasicPresentationRatingViewModel _selectedPresentationRatingModel;
        private int _showValue;
        private string _title;

        public PresentationRatingViewModel()
        {
            // The initial ShowValue of 7 and the Default kind hold until a rating run resets them.
            _title = "长官，我来帮你看看这页PPT的真实水平是什么样的吧！ ";
            _selectScannedKind = ScannedKind.Default;
            _showValue = 7;
            HeaderKey = "PresentationRating";
            // List order is the order the run processes items in, and the order in which it sets
            // CurrentRatingItem.
            _ratingItems = new ObservableCollection<RatingItem>
                { new FontRatingItem(), new ThemeRatingItem(),new GuideRatingItem(),new ImageRatingItem(),new ColorRatingItem(),new LayoutRatingItem()};
            _ratingButtonContent = "开始评分";
        }

        /// <summary>
        /// Each command is created on first access and then reused.
        /// </summary>
        public IMvxCommand RatingCommand => _ratingCommand ?? (_ratingCommand = new MvxAsyncCommand(CreateRatingCommand));

        public IMvxCommand<RatingItem> GetItemHelpCommand => _getItemHelpCommand ?? (_getItemHelpCommand = new MvxAsyncCommand<RatingItem>(OpenItemHelp));

        public ObservableCollection<BasicPresentationRatingViewModel> PresentationRatingModels
        {
            // When no collection has been assigned, each read returns a new empty collection that
            // is not stored, so items added to it are lost.
            get => _presentationRatingModels ?? new ObservableCollection<BasicPresentationRatingViewModel>();
            set => SetProperty(ref _presentationRatingModels, value);
        }

        public BasicPresentationRatingViewModel SelectedPresentationRatingModel
        {
            // Until a model is selected, each read builds a new default view model.
            get => _selectedPresentationRatingModel ?? new PresentationRatingDefaultViewModel();
            set
            {
                // ViewAppearing is called on the incoming value before it is stored, so the value
                // must not be null. ViewAppeared is called only after the stored reference
                // changes.
                value.ViewAppearing();
                SetProperty(ref _selectedPresentationRatingModel, value);
                if (_selectedPresentationRatingModel is { } model)
                {
                    model.ViewAppeared();
                }
            }
        }

        public ScannedKind SelectScannedKind
        {
            get => _selectScannedKind;
            set => SetProperty(ref _selectScannedKind, value);
        }

        public ObservableCollection<RatingItem> RatingItems
        {
            get => _ratingItems;
            set => SetProperty(ref _ratingItems, value);
        }

        public RatingItem CurrentRatingItem
        {
            get => _currentRatingItem;
            set => SetProperty(ref _currentRatingItem, value);
        }

        public string RatingButtonContent
        {
            get => _ratingButtonContent;
            set => SetProperty(ref _ratingButtonContent, value);
        }

        public double Progress
        {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public int ShowValue
        {
            get => _showValue;
            set => SetProperty(ref _showValue, value);
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            var defaultModel = Mvx.IoCProvider.IoCConstruct<PresentationRatingDefaultViewModel>();
            var scannedModel = Mvx.IoCProvider.IoCConstruct<PresentationRatingScannedViewModel>();
            var resultsModel = Mvx.IoCProvider.IoCConstruct<PresentationRatingResultsViewModel>();
            PresentationRatingModels = new ObservableCollection<BasicPresentationRatingViewModel>
                { defaultModel, scannedModel, resultsModel };
            
            foreach (var model in PresentationRatingModels)
            {
                // Child views call back through ParentViewModel, for example to change the view
                // state.
                model.ParentViewModel = this;
            }
            // SelectScannedKind is still Default here unless it was changed earlier, so the
            // default view shows first.
            SetViewState(SelectScannedKind);
        }

        #region Privates

        public void SetViewState(ScannedKind kind)
        {
            SelectScannedKind = kind;
            // This picks the first child whose ScannedKind matches and assumes one exists, because
            // the selected-model setter needs a non-null value.
            SelectedPresentationRatingModel = PresentationRatingModels.FirstOrDefault(model => model.ScannedKind == kind);
        }

        private async Task CreateRatingCommand()
        {
            var token = CancellationTokenSource.Token;
            await this.Try(async () =>
            {
                // The scanning view is shown before any checks. If there is no active presentation
                // or it has no saved path, the run returns and the scanning view stays.
                SetViewState(ScannedKind.Scanned);
                Progress = 0;
                var itemCount = RatingItems.Count;
                var presentation = ActivePresentation;
                if (presentation == null)
                {
                    return;
                }

                var filePath = presentation.FullName;
                if (string.IsNullOrEmpty(filePath))
                {
                    return;
                }

                using (var document = PresentationDocument.Open(filePath, false))
                {
                    ShowValue = 0;
                    // This is integer division, so there must be at least one item. With six items
                    // each step adds 16, which reaches 96.
                    var value = 100 / itemCount;
                    for (int i = 0; i < itemCount; i++)
                    {
                        var item = RatingItems[i];
                        CurrentRatingItem = item;
                        item.Process(presentation, document);
                        // Progress is a fraction, not a percent: after the first of six items it
                        // is 1/6, about 0.167.
                        Progress = (i + 1d) / itemCount;
                        ShowValue = ShowValue + value;
                        // The pause lets each item's progress be seen; it is not needed for
                        // correctness.
                        await Task.Delay(200);
                    }

                    // Forces the displayed value to 100 to cover the remainder left by integer
                    // division.
                    ShowValue = 100;

                    // 评分结果上报; a failed report does not stop the rating.
                    _ = TrackRatingAsync(presentation, document, token);
                }

                // The button text changes only when a run reaches this point, not when it returns
                // early.
                RatingButtonContent = "重新评分";

                SetViewState(ScannedKind.Results);
            }, "Rating");
        }

        /// <summary>
        /// Sends the file's dates, revision, editing time, statistics and each item's result.
        /// </summary>
        private async Task TrackRatingAsync(Microsoft.Office.Interop.PowerPoint.Presentation presentation, PresentationDocument document, CancellationToken token)
        {
            // Every read of the document happens in argument evaluation before the first await.
            // That lets this method finish reading before the caller's using block disposes the
            // document.
            var properties = document.ExtendedFilePropertiesPart?.Properties;
            var package = document.PackageProperties;
            // Counts that are missing or don't parse become 0. Missing text properties pass
            // through as null.
            var information = new PresentationInformation(presentation.Slides.Count,
                int.TryParse(properties?.Paragraphs?.Text, out var paragraphs) ? paragraphs : 0,
                int.TryParse(properties?.Words?.Text, out var words) ? words : 0,
                properties?.PresentationFormat?.Text,
                document.PresentationPart?.ThemePart?.Theme?.ThemeElements?.FontScheme?.MajorFont?.LatinFont?.Typeface?.Value,
                package.Creator);
            // An IsValid value that is anything other than true maps to false. Two items with the
            // same Name would make ToDictionary throw.
            var ratingDetail = RatingItems.ToDictionary(item => item.Name.ToString(), item => item.IsValid == true);
            // Missing created or modified dates are sent as default(DateTime). The token comes
            // from the dialog's CancellationTokenSource.
            await Mvx.IoCProvider.Resolve<IClient>().TrackRatingData(package.Created ?? default, package.Modified ?? default, package.Revision,
                int.TryParse(properties?.TotalTime?.Text, out var totalTime) ? totalTime : 0, information, ratingDetail, token);
        }

        #endregion


        private async Task OpenItemHelp(RatingItem item)
        {
            // The help path is relative and built from the item's name, so each item needs a
            // matching markdown file.
            var url = "html/ppt-rating/" + item.Name.ToString() + ".md";
            await MetroViewModelHelper.GetHelp(url, "Help");
        }
    }
}
