namespace garriTra.Controls.Controls {
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Telerik.Windows.Controls;

    /// <summary>
    /// 翻页视图
    /// </summary>
    [TemplatePart(Name = LastPagePartName, Type = typeof(RadButton))]
    [TemplatePart(Name = NextPagePartName, Type = typeof(RadButton))]
    public class FlipView : Selector {
        /// <summary>
        /// 前一页
        /// </summary>
        public const string LastPagePartName = "PART_PreviousPage";

        /// <summary>
        /// 后一页
        /// </summary>
        public const string NextPagePartName = "PART_NextPage";

        private bool loaded;
        private RadButton NextButton;
        private RadButton LastButton;

        static FlipView() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlipView), new FrameworkPropertyMetadata(typeof(FlipView)));
        }

        /// <summary>
        /// Construct
        /// </summary>
        public FlipView() {
            //修复的bug: 当点击侧面的<按钮进入其他页面时候, Loaded事件再次被触发, 导致加载多次Loaded代码, 引发SelectIndex的错误
            Loaded += FlipView_OnLoaded;
        }

        /// <summary>
        /// Loaded can fire again when the control returns to the tree, so the one-time setup is
        /// guarded by the loaded flag and re-armed by Unloaded.
        /// </summary>
        private void FlipView_OnLoaded(object sender, RoutedEventArgs e) {
            if (LastButton == null || NextButton == null) {
                // Applying the template here makes the buttons available before the first
                // selection, so their visibility is set correctly.
                ApplyTemplate();
            }
            if (loaded) {
                return;
            }
            // This subscription runs once per load cycle because the flag is only cleared by
            // Unloaded.
            Unloaded += FlipView_Unloaded;
            // Selects the first item when nothing is selected; with no items the selector keeps
            // the index at -1.
            if (SelectedIndex < 0) {
                SelectedIndex = 0;
            }
            loaded = true;
        }

        private void FlipView_Unloaded(object sender, RoutedEventArgs e) {
            loaded = false;
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            // Handlers are removed from the old buttons before the fields are replaced, so a
            // swapped template leaves no stale subscriptions.
            if (this.LastButton != null) {
                this.LastButton.Click -= this.PreviousClick;
            }
            if (this.NextButton != null) {
                this.NextButton.Click -= this.NextClick;
            }

            this.LastButton = this.GetTemplateChild(LastPagePartName) as RadButton;
            if (this.LastButton != null) {
                this.LastButton.Click += this.PreviousClick;
            }

            this.NextButton = this.GetTemplateChild(NextPagePartName) as RadButton;
            if (this.NextButton != null) {
                this.NextButton.Click += this.NextClick;
            }

            UpdateButtonVisibility();
        }

        private void PreviousClick(object sender, RoutedEventArgs e) {
            if (SelectedIndex <= 0) {
                return;
            }
            SelectedIndex--;
        }

        private void NextClick(object sender, RoutedEventArgs e) {
            // Clamps at the last item; with an empty list Count - 1 is -1, so the index never
            // moves.
            if (SelectedIndex >= Items.Count - 1) {
                return;
            }
            SelectedIndex++;
        }

        /// <summary>Called when the <see cref="Overload:System.Windows.Controls.Primitives.Selector.SelectedIndex" /> property changes.</summary>
        /// <param name="e">Event data for the <see cref="E:System.Windows.Controls.Primitives.Selector.SelectionChanged" /> event.</param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
            base.OnSelectionChanged(e);
            UpdateButtonVisibility();
        }

        /// <summary>Called when the items collection changes.</summary>
        /// <param name="e">Information about the change.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
            base.OnItemsChanged(e);
            UpdateButtonVisibility();
        }

        /// <summary>
        /// Example: with 3 items and index 2, previous is shown and next is collapsed; with 1 item
        /// both are collapsed.
        /// </summary>
        private void UpdateButtonVisibility() {
            if (this.LastButton == null || this.NextButton == null) {
                return;
            }
            this.LastButton.Visibility = Items.Count > 0 && SelectedIndex > 0
                ? Visibility.Visible
                : Visibility.Collapsed;
            this.NextButton.Visibility = Items.Count > 0 && SelectedIndex < Items.Count - 1
                ? Visibility.Visible
                : Visibility.Collapsed;
        }
    }
}
