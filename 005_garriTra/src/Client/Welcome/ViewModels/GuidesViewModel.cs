using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using garriTra.Client.Welcome.Models;
using garriTra.Themes.Extensions.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace garriTra.Client.Welcome.ViewModels
{
    public class GuidesViewModel : MvxNotifyPropertyChanged, ISupportParentViewModel<WelcomeViewModel>
    {
        private IMvxCommand _finishCommand;
        private int _guideIndex = 0;
        private bool _IsReadyToFinish;
        private IMvxCommand _nextCommand;
        private GuideItem _selectGuideItem;
        private ObservableCollection<Models.RibbonButton> _selectRibbons;
        private IMvxCommand _skipCommand;

        public GuidesViewModel()
        {
            GuideItems = new List<GuideItem>();

            SelectRibbons = new ObservableCollection<Models.RibbonButton>(
                new List<Models.RibbonButton>
                {
                    new Models.RibbonButton("menu.homeTab", 1),
                    new Models.RibbonButton("toobar.tab.insert", 2),
                    new Models.RibbonButton("toobar.tab.gallery", 3),
                    new Models.RibbonButton(),
                    new Models.RibbonButton("toolbar.insert.group.chart", 4),
                    new Models.RibbonButton("toolbar.insert.group.quadrant", 4),
                    new Models.RibbonButton("toolbar.insert.group.Organization", 4),
                    new Models.RibbonButton("toolbar.insert.group.timeline", 4),
                    new Models.RibbonButton("toolbar.insert.group.matrix", 4),
                    new Models.RibbonButton("toolbar.insert.group.relationship", 4),
                    new Models.RibbonButton("toolbar.insert.group.venn", 4),
                    new Models.RibbonButton("toolbar.insert.group.proccess", 4),
                    new Models.RibbonButton(),
                    new Models.RibbonButton("toolbar.public", 5),
                    new Models.RibbonButton("toolbar.download", 5),
                    new Models.RibbonButton(),
                    new Models.RibbonButton("toolbar.analysis", 6),
                    new Models.RibbonButton("toolbar.image", 7),
                    new Models.RibbonButton("toolbar.illustration", 8),
                    new Models.RibbonButton("toolbar.hero", 9)
                });

            for (var i = 0; i < 9; i++)
            {
                var ribbons = SelectRibbons.Where(ribbon => ribbon.Group == i + 1).ToList();
                var findIdx = SelectRibbons.IndexOf(ribbons.First(ribbon => ribbon.Group == i + 1));
                var widths = SelectRibbons.Take(findIdx + 1).ToList();
                var width = widths.Sum(t => t.Size.Width + t.Padding.Left + t.Padding.Right);
                GuideItems.Add(new GuideItem($@"welcome/Resources/images/guide-{i + 1}.png",
                    $"welcome.guide.desc.{i + 1}",
                    $"welcome.guide.title.{i + 1}",
                    (ribbons.Count - 1) * 56 + 64,
                    width - 56d));
            }

            SelectGuideItem = GuideItems.First();
        }

        public ObservableCollection<Models.RibbonButton> SelectRibbons
        {
            get => _selectRibbons;
            set => SetProperty(ref _selectRibbons, value);
        }

        public GuideItem SelectGuideItem
        {
            get => _selectGuideItem;
            set => SetProperty(ref _selectGuideItem, value);
        }

        private List<GuideItem> GuideItems { get; }

        public IMvxCommand NextCommand =>
            _nextCommand ?? (_nextCommand = new MvxCommand(() =>
            {
                _guideIndex++;
                _IsReadyToFinish = _guideIndex > GuideItems.Count - 1;
                if (_IsReadyToFinish)
                {
                    ParentViewModel?.OnClose(false);
                    ParentViewModel?.ViewModels.Remove(this);
                }
                else
                {
                    NavigateTo(_guideIndex);
                }
            }));

        public IMvxCommand SkipCommand => _skipCommand ?? (_skipCommand = new MvxCommand(Close));

        public IMvxCommand FinishCommand => _finishCommand ?? (_finishCommand = new MvxCommand(Close));

        public WelcomeViewModel ParentViewModel { get; set; }

        public void NavigateTo(int index = 0)
        {
            _guideIndex = index;
            SelectGuideItem = GuideItems[_guideIndex];
        }

        private void Close()
        {
            var parent = ParentViewModel;
            parent?.OnClose(false);
            parent?.ViewModels.Remove(this);
        }
    }
}
