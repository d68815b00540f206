/*
 * Drives a nine-step welcome guide. The constructor builds a strip of ribbon buttons in groups 1
 * to 9, with separators between some groups. From each group's position it derives one guide item
 * that holds resource keys and two layout numbers. SelectGuideItem exposes the current step.
 * NextCommand advances through NavigateTo and, past the last item, hides the guides through
 * ParentViewModel, which Skip and Finish do at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using garriTra.Client.Welcome.Models;
using garriTra.Themes.Core;
using garriTra.Themes.Extensions.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace garriTra.Client.Welcome.ViewModels
{
    public class GuidesViewModel : MvxNotifyPropertyChanged, ISupportParentViewModel<WelcomeViewModel>
    {
        private IMvxCommand _finishCommand;
        /// <summary>
        /// Position of SelectGuideItem within GuideItems; NextCommand and NavigateTo both write it,
        /// so they must stay in step.
        /// </summary>
        private int _guideIndex = 0;
        private bool _IsReadyToFinish;
        private IMvxCommand _nextCommand;
        private GuideItem _selectGuideItem;
        private ObservableCollection<Models.RibbonButton> _selectRibbons;
        private IMvxCommand _skipCommand;

        public GuidesViewModel()
        {
            GuideItems = new List<GuideItem>();

            // A ribbon button of the guide: a 56 by 56 icon of the given group; the parameterless
            // button is the separator between groups.
            Models.RibbonButton Button(string icon, int group) =>
                new Models.RibbonButton(LocalizationManager.GetResource<System.Drawing.Bitmap>(icon), new Thickness(0), new Size(56, 56), group);

            SelectRibbons = new ObservableCollection<Models.RibbonButton>(
                new List<Models.RibbonButton>
                {
                    Button("menu.homeTab", 1),
                    Button("toobar.tab.insert", 2),
                    Button("toobar.tab.gallery", 3),
                    new Models.RibbonButton(),
                    Button("toolbar.insert.group.chart", 4),
                    Button("toolbar.insert.group.quadrant", 4),
                    Button("toolbar.insert.group.Organization", 4),
                    Button("toolbar.insert.group.timeline", 4),
                    Button("toolbar.insert.group.matrix", 4),
                    Button("toolbar.insert.group.relationship", 4),
                    Button("toolbar.insert.group.venn", 4),
                    Button("toolbar.insert.group.proccess", 4),
                    new Models.RibbonButton(),
                    Button("toolbar.public", 5),
                    Button("toolbar.download", 5),
                    new Models.RibbonButton(),
                    Button("toolbar.analysis", 6),
                    Button("toolbar.image", 7),
                    Button("toolbar.illustration", 8),
                    Button("toolbar.hero", 9)
                });

            // Builds one guide item per group 1 to 9; every group needs at least one button, or
            // First throws.
            for (var i = 0; i < 9; i++)
            {
                var ribbons = SelectRibbons.Where(ribbon => ribbon.Group == i + 1).ToList();
                var findIdx = SelectRibbons.IndexOf(ribbons.First(ribbon => ribbon.Group == i + 1));
                var widths = SelectRibbons.Take(findIdx + 1).ToList();
                var width = widths.Sum(t => t.Size.Width + t.Margin.Left + t.Margin.Right);
                // The first layout number grows with the group's size: 64 plus 56 for each button
                // after the first, so group 4's eight buttons give 7 * 56 + 64 = 456. The second
                // sums the widths and margins of every entry up to and including the group's first
                // button, then subtracts that button's 56, giving where the group starts; group 2
                // gives 56 + 56 - 56 = 56.
                GuideItems.Add(new GuideItem($"Welcome_Guides_{i + 1}",
                    $"Guides_Title{i + 1}",
                    $"Guides_Description{i + 1}",
                    (ribbons.Count - 1) * 56 + 64,
                    width - 56d));
            }

            // Starts at the first guide, matching the initial _guideIndex of 0.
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

        /// <summary>
        /// Created on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public IMvxCommand NextCommand =>
            _nextCommand ?? (_nextCommand = new MvxCommand(() =>
            {
                _guideIndex++;
                // With nine items, the ninth press after the first step makes the index 9, which
                // closes instead of indexing past the end; the index stays at 9 until NavigateTo
                // resets it.
                _IsReadyToFinish = _guideIndex > GuideItems.Count - 1;
                if (_IsReadyToFinish)
                {
                    Close();
                }
                else
                {
                    NavigateTo(_guideIndex);
                }
            }));

        public IMvxCommand SkipCommand => _skipCommand ?? (_skipCommand = new MvxCommand(Close));

        public IMvxCommand FinishCommand => _finishCommand ?? (_finishCommand = new MvxCommand(Close));

        public WelcomeViewModel ParentViewModel { get; set; }

        /// <summary>
        /// Jumps straight to a step and keeps _guideIndex matched, so Next continues from there; an
        /// index outside 0 to 8 makes the list indexer throw.
        /// </summary>
        public void NavigateTo(int index = 0)
        {
            _guideIndex = index;
            SelectGuideItem = GuideItems[_guideIndex];
        }

        private void Close()
        {
            // The guides are shown inside the welcome view; closing them hides them there.
            var parent = ParentViewModel;
            if (parent != null)
            {
                parent.IsViewGuidesVisible = false;
            }
        }
    }
}
