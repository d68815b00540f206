/*
 * Drives a nine-step onboarding tour over the ribbon. The constructor builds a list of ribbon
 * buttons tagged with group numbers, derives one guide item per group from those buttons' layout,
 * then selects the first item. NextCommand steps through the items, and moving past the last one
 * hides the parent's guides button and runs FinishCommand. Skip and Finish each record a tracker
 * event, when a tracker exists, and then hand off to the parent's login command, so
 * ParentViewModel must be set before any command runs.
 */
namespace garriTra.Client.ViewModels
{
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using garriTra.Client.Models;
    using garriTra.Client.Properties;
    using garriTra.Theme.Extensions.Models;
    using garriTra.Models.Report;
    using garriTra.Models.Session;
    using System.Drawing;

    public class GuidesViewModel : MvxNotifyPropertyChanged, ISupportParentViewModel<WelcomeViewModel>
    {
        private readonly IClient _client;
        private IMvxCommand _finishCommand;
        private int _guideIndex;
        private bool _isGuidesFinished;
        private IMvxCommand _nextCommand;
        private GuideItem _selectGuideItem;
        private ObservableCollection<RibbonButton> _selectRibbons;
        private IMvxCommand _skipCommand;
        private readonly List<GuideItem> _visibleGuides;
        private WelcomeViewModel _viewModel;

        public GuidesViewModel(IClient client)
        {
            _client = client;
            _guideIndex = 0;
            _visibleGuides = new List<GuideItem>();

            var rm = Resources.ResourceManager;
            // The order and group numbers matter: each guide step uses the buttons whose group
            // equals its number, and the position sums below walk this list in order,
            // parameterless entries included.
            _selectRibbons = new ObservableCollection<RibbonButton>(new List<RibbonButton>
            {
                new RibbonButton(Resources.RibbonMenuStandardSpecification_Image, 1),
                new RibbonButton(Resources.RibbonMenuDesignLayout_Image, 2),
                new RibbonButton(Resources.RibbonButtonDesignTools_Image, 3), // 设计工具
                new RibbonButton(),
                new RibbonButton(Resources.RibbonButtonTemplateLibrary_Image, 4),
                new RibbonButton(Resources.RibbonButtonThemeLibrary_Image, 4),
                new RibbonButton(Resources.RibbonButtonDiagramLibrary_Image, 4),
                new RibbonButton(Resources.RibbonButtonSmartDiagramLibrary_Image, 4),  // 智能图示
                new RibbonButton(Resources.RibbonButtonColorLibrary_Image, 4),
                new RibbonButton(Resources.RibbonButtonIconLibrary_Image, 4),
                new RibbonButton(Resources.RibbonButtonPictureLibrary_Image, 4),
                new RibbonButton(Resources.RibbonButtonVectorLibrary_Image, 4),
                new RibbonButton(),
                new RibbonButton(Resources.RibbonButtonTween_Image, 5),
                new RibbonButton(Resources.RibbonMenuAnimationExtension_Image, 5),
                new RibbonButton(),
                new RibbonButton(Resources.RibbonMenuSecurity_Image, 6),
                new RibbonButton(Resources.RibbonButtonPresentationRating_Image, 7),
                new RibbonButton(Resources.RibbonButtonJoinImages_Image, 8),
                new RibbonButton(Resources.RibbonButtonCompressPresentation_Image, 9)
            });

            for (var i = 0; i < 9; i++)
            {
                var rid = i + 1;
                // Every group from 1 to 9 appears in the list, so First never meets an empty
                // result.
                var ribwons = _selectRibbons.Where(ribbon => ribbon.Group == rid).ToList();
                var index = _selectRibbons.IndexOf(ribwons.First());
                // Sums width plus left and right margin of each button up to and including the
                // group's first one; for group 1 that is just the first button's own width and
                // margins.
                var top = _selectRibbons.Take(index + 1).ToList().Sum(t => t.Size.Width + t.Margin.Left + t.Margin.Right);

                // Resource keys are 1-based, e.g. Guides_4 and Guides_Title4 for the fourth step.
                // The size is 64 plus 56 per extra button: group 4 has eight buttons, so 7 * 56 +
                // 64 = 456, and a one-button group gives 64.
                _visibleGuides.Add(new GuideItem((Bitmap)rm.GetObject($"Guides_{i+1}"), rm.GetString($"Guides_Title{i+1}"), rm.GetString($"Guides_Description{i+1}"), (ribwons.Count - 1) * 56 + 64, top - 56));
            }
            // Shows the first guide at once.
            NavigateTo();
        }

        public ObservableCollection<RibbonButton> SelectRibbons
        {
            get => _selectRibbons;
            set => SetProperty(ref _selectRibbons, value);
        }

        public GuideItem SelectGuideItem
        {
            get => _selectGuideItem;
            set => SetProperty(ref _selectGuideItem, value);
        }

        /// <summary>
        /// Each command is created on first access and reused afterwards.
        /// </summary>
        public IMvxCommand NextCommand => _nextCommand ?? (_nextCommand = new MvxCommand(NextGuide));

        public IMvxCommand SkipCommand => _skipCommand ?? (_skipCommand = new MvxCommand(SkipGuide));

        public IMvxCommand FinishCommand => _finishCommand ?? (_finishCommand = new MvxCommand(Finish));

        public WelcomeViewModel ParentViewModel
        {
            get => _viewModel;
            set => _viewModel = value;
        }

        private void NextGuide()
        {
            _guideIndex += 1;
            // With nine guides, reaching index 9 marks the tour finished.
            _isGuidesFinished = _guideIndex > (_visibleGuides.Count - 1);

            if (_isGuidesFinished)
            {
                ParentViewModel.IsViewGuidesButtonVisible = false;
                FinishCommand.Execute();
                return;
            }

            NavigateTo(_guideIndex);
        }

        private void SkipGuide()
        {
            // The label carries the zero-based step being skipped, e.g. Guides/2 on the third
            // guide.
            _client.Tracker?.TrackEvent(EventCategory.Guide, EventAction.Skip, $"Guides/{_guideIndex}");
            Launch();
        }

        private void Finish()
        {
            _client.Tracker?.TrackEvent(EventCategory.Guide, EventAction.Finish);
            Launch();
        }

        public void NavigateTo(int index = 0)
        {
            _guideIndex = index;
            // The index must lie between 0 and the count minus one, or the list indexer throws;
            // setting SelectGuideItem raises a property change for the view.
            SelectGuideItem = _visibleGuides[_guideIndex];
        }

        private void Launch()
        {
            // Shared by skip and finish: hides the guides, then runs the parent's login command.
            ParentViewModel.IsViewGuidesVisible = false;
            ParentViewModel.LoginCommand.Execute();
        }
    }
}
