/*
 * Window for the animation sequence view model. It replaces the default presentation with its own
 * attribute, which places it in the document window domain. It also keeps the view model's
 * SelectedAnimations in step with the list by applying each selection change's removals and
 * additions.
 */
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using garriTra.Themes.Extensions.Mvx.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.AnimationSequence.Views
{
    /// <summary>
    /// AnimationSequenceView.xaml 的交互逻辑
    /// </summary>
    public partial class AnimationSequenceView : MetroMvxWindow, IMvxOverridePresentationAttribute
    {
        public AnimationSequenceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选中的动画: the list's selection is copied into the view model's SelectedAnimations.
        /// </summary>
        private void Animations_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Selection changes are ignored when the window has no animation sequence view model.
            if (DataContext is not ViewModels.AnimationSequenceViewModel viewModel) return;
            // Removals are applied before additions, so an item reported in both lists ends up
            // still selected.
            foreach (Models.AnimationItem item in e.RemovedItems) viewModel.SelectedAnimations.Remove(item);
            foreach (Models.AnimationItem item in e.AddedItems) viewModel.SelectedAnimations.Add(item);
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            return new MetroMvxWindowPresentationAttribute()
            {
                Domain = MetroMvxWindowDomain.DocumentWindow
            };
        }
    }
}
