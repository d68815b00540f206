/*
 * Runs the presentation rating dialog: a fixed list of rating items is run one by one against the
 * active presentation, and the dialog switches between three child view models as the rating moves
 * on. InitializeViewModel builds the default, scanned and results children and must run before
 * SetViewState, which looks up a child in that list. RatingCommand moves the view from scanned to
 * results, runs each item against both the live presentation and a read-only copy saved to a temp
 * folder, and raises Progress, ShowValue and CurrentRatingItem along the way. GetItemHelpCommand
 * asks the resolved client for help keyed by this dialog's id and the item's type.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Session;
using garriTra.Plugins.PresentationRating.Model;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Font = Microsoft.Office.Interop.PowerPoint.Font;

namespace garriTra.Plugins.PresentationRating.ViewModels
{
    public partial class PresentationRatingViewModel : MetroFuncDialogModel
    {
        private readonly MvvmCross.Logging.IMvxLog _log;

        private IMvxCommand _ratingCommand;

        private IMvxCommand<RatingItem> _getItemHelpCommand;

        private ObservableCollection<BasicPresentationRatingViewModel> _presentationRatingModels;

        private double _progress;

        private string _ratingButtonContent;

        private ObservableCollection<RatingItem> _ratingItems;

        /// <summary>
        /// Backs SelectScannedKind, which records which of the three child views is wanted;
        /// SetViewState keeps it and SelectedPresentationRatingModel in step.
        /// </summary>
        private ScannedKind _selectScannedKind;

        private BasicPresentationRatingViewModel _selectedPresentationRatingModel;

        private RatingItem _currentRatingItem;

        /// <summary>
        /// Integer percentage shown to the user, kept apart from the fractional Progress.
        /// </summary>
        private int _showValue;

        private string _title;

        private readonly IClient _iClient;

        #region ctor

        public PresentationRatingViewModel(MvvmCross.Logging.IMvxLog log)
        {
            Title = Properties.Resources.PresentationRating_InitialTitle;
            this._log = log;

            // Set directly rather than through SetViewState, because the child models do not exist
            // until InitializeViewModel runs; that method later applies this kind.
            SelectScannedKind = ScannedKind.Default;

            RatingResult.CreateRatingResults(7);
            Header = Properties.Resources.RibbonButtonPresentationRating_Label;
            // The items run in this collection order, and the count of items sets the size of each
            // progress step.
            RatingItems = new ObservableCollection<RatingItem>
                      {
                          new FontRatingItem(1),
                          new ThemeRatingItem(2),
                          new GuideRatingItem(3),
                          new ImageRatingItem(4),
                          new ColorRatingItem(5),
                          new LayoutRatingItem(6)
                      };
            RatingButtonContent = Properties.Resources.PresentationRating_StartRating;

            _iClient = Mvx.IoCProvider.Resolve<IClient>();
        }
        #endregion

        #region method

        public IMvxCommand RatingCommand => _ratingCommand ??
                                            (_ratingCommand =
                                                new MvxAsyncCommand(async () =>
                                                {
                                                    // The token is read once before the work starts, so
                                                    // the auto-close below uses the token of this run.
                                                    var cancellationToken =
                                                        this.CancellationTokenSource.Token;
                                                    // The whole rating runs inside the helper with the
                                                    // given failure message, so an exception inside it
                                                    // goes to that helper rather than out of the
                                                    // command.
                                                    await MetroMvxViewModelHelper.Try(this, async () =>
                                                    {
                                                        SetViewState(ScannedKind.Scanned);

                                                        Progress = 0;

                                                        var count = RatingItems.Count;

                                                        // 拷贝原始演示文稿，测试报告时操作
                                                        var presentation = this.ActivePresentation;

                                                        // The live presentation is saved as a copy, and that
                                                        // file is opened with isEditable false, so the Open
                                                        // XML reader sees the saved contents and never
                                                        // writes to them.
                                                        var path = PresentationHelper.SaveCopyAsToTempDirectory(presentation);
                                                        var tempDocument = PresentationDocument.Open(path, false);

                                                        try
                                                        {
                                                            ShowValue = 0;
                                                            // Integer step for ShowValue: with six items 100 / 6
                                                            // gives 16, so ShowValue goes 16, 32 up to 96 before
                                                            // it is forced to 100 after the loop.
                                                            var tempValue = 100 / count;
                                                            for (int i = 0; i < count; i++)
                                                            {
                                                                var ratingItem = RatingItems[i];
                                                                CurrentRatingItem = ratingItem;
                                                                // Each item gets both the interop presentation and
                                                                // the Open XML copy, so it can read either form.
                                                                ratingItem.Process(presentation, tempDocument);
                                                                // Progress runs from 0 to 1 rather than to 100: with
                                                                // six items the third pass sets it to 3 / 6 = 0.5.
                                                                Progress = (i + 1) / (double)count;
                                                                ShowValue += tempValue;
                                                                // The short pause lets each step show in the view
                                                                // before the next item runs.
                                                                await Task.Delay(200);
                                                            }
                                                            ShowValue = 100;
                                                        }
                                                        finally
                                                        {
                                                            // Disposed in finally so the temp document is closed
                                                            // even when an item throws; the steps after this
                                                            // block then do not run.
                                                            tempDocument.Dispose();
                                                        }

                                                        RatingButtonContent =
                                                           Properties.Resources.PresentationRating_RestartRating;
                                                        await InvokeOnMainThreadAsync(() =>
                                                        {
                                                            // The auto-close task is started on the main thread
                                                            // and not awaited, so the switch to the results view
                                                            // below goes ahead at once.
                                                            AutoCloseDialog(cancellationToken).ConfigureAwait(false);
                                                        }, true);

                                                        SetViewState(ScannedKind.Results);
                                                    }, "fail  to rating presentation");
                                                }));

        /// <summary>
        /// 不同评估项目获取帮助命令
        /// </summary>
        public IMvxCommand<RatingItem> GetItemHelpCommand => _getItemHelpCommand ??
                                                             (_getItemHelpCommand =
                                                                 new MvxAsyncCommand<RatingItem>(async item =>
                                          {
                                              // The help key is this dialog's id, a dot, and the
                                              // item's runtime type name passed through
                                              // TrimEndString with "RatingItem"; the client is
                                              // resolved again here rather than through the stored
                                              // field.
                                              await Mvx.IoCProvider.Resolve<IClient>().GetHelp(MetroMvxViewModelHelper.GetId(this) + "." + item.GetType().Name.TrimEndString("RatingItem"), "window");
                                          }));

        public ObservableCollection<BasicPresentationRatingViewModel> PresentationRatingModels
        {
            get => _presentationRatingModels;
            set => SetProperty(ref _presentationRatingModels, value);
        }

        public BasicPresentationRatingViewModel SelectedPresentationRatingModel

        {
            get => _selectedPresentationRatingModel;
            // The incoming model gets FinalizeViewModel before it is stored and Initialize after,
            // and a null value skips both calls.
            set
            {
                value?.FinalizeViewModel();
                SetProperty(ref _selectedPresentationRatingModel, value);
                _selectedPresentationRatingModel?.Initialize();
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // The three children are built through the IoC container, so their own dependencies
            // are injected; SetViewState finds each one by its ScannedKind, not by its place in
            // this list.
            var recommendModel =
                MvvmCross.Mvx.IoCProvider.IoCConstruct<PresentationRatingDefaultViewModel>();
            var scannedModel = MvvmCross.Mvx.IoCProvider.IoCConstruct<PresentationRatingScannedViewModel>();
            var resultModel = MvvmCross.Mvx.IoCProvider.IoCConstruct<PresentationRatingResultsViewModel>();
            PresentationRatingModels = new ObservableCollection<BasicPresentationRatingViewModel>()
                                       {
                                           recommendModel,
                                           scannedModel,
                                           resultModel
                                       };
            foreach (var model in PresentationRatingModels)
            {
                // Each child gets a link back to this dialog before the first view state is
                // applied.
                model.ParentViewModel = this;
            }

            // Applies the kind set in the constructor, Default unless it was changed before this
            // point, and so selects and initializes the first child.
            SetViewState(SelectScannedKind);
        }

        public void SetViewState(ScannedKind kind)
        {
            SelectScannedKind = kind;
            // If no child has this kind, FirstOrDefault gives null, and the selection is cleared
            // while SelectScannedKind still holds the kind asked for.
            SelectedPresentationRatingModel =
                PresentationRatingModels.FirstOrDefault(model => model.ScannedKind == kind);
        }
        #endregion

        #region property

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


        /// <summary>
        /// 评估开关按钮显示内容
        /// 准备评估
        /// 重新评估 
        /// </summary>
        public string RatingButtonContent
        {
            get => _ratingButtonContent;
            set => SetProperty(ref _ratingButtonContent, value);
        }

        /// <summary>
        /// 评估进度
        /// </summary>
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

        /// <summary>
        /// Set to 0 at the start of each run and to 100 at its end, whatever the step rounding left
        /// in between.
        /// </summary>
        public int ShowValue
        {
            get => _showValue;
            set => SetProperty(ref _showValue, value);
        }
        #endregion

    }
}
