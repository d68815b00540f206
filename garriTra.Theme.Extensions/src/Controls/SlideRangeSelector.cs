/*
 * Presents a WPF control that picks a set of PowerPoint slides from a document window and
 * publishes them through the two-way Slides property. Changes to DocumentWindow, SlideRangeMode,
 * SlideRangeArrayString and IncludeHiddenSlides all funnel into RefreshSlideRange, as do template
 * application and selection changes in the bound window. RefreshSlideRange rebuilds the list from
 * the chosen mode, drops hidden slides unless they are asked for, optionally sorts by slide index,
 * and assigns only when the contents differ. Setting DocumentWindow subscribes to
 * WindowSelectionChange on that window's Application and unsubscribes from the previous one;
 * unloading the control also unsubscribes. The template parts must be found before a refresh does
 * any work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Properties;
using MahApps.Metro.Controls;
using MvvmCross.Logging;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace garriTra.Theme.Extensions.Controls
{
    //TemplateParts
    [TemplatePart(Name = SlideRangeModeListBoxName, Type = typeof(SlideRangeSelector))]
    [TemplatePart(Name = "PART_SlideRangeArrayStringTextBox", Type = typeof(SlideRangeSelector))]
    [TemplatePart(Name = "PART_IncludeHiddenSlidesCheckBox", Type = typeof(SlideRangeSelector))]
    public partial class SlideRangeSelector : Control
    {
        #region #Documentation

        /// <summary>PPT文档窗口</summary>
        public static readonly DependencyProperty DocumentWindowProperty = DependencyProperty.Register(
            nameof(DocumentWindow), typeof(DocumentWindow), typeof(SlideRangeSelector),
            new FrameworkPropertyMetadata(null, DocumentWindowPropertyChanged));

        /// <summary>获取幻灯片范围：模式</summary>
        public static readonly DependencyProperty SlideRangeModeProperty = DependencyProperty.Register(
            nameof(SlideRangeMode), typeof(SlideRangeMode), typeof(SlideRangeSelector),
            new FrameworkPropertyMetadata(SlideRangeMode.AllSlides, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SlideRangePropertyChanged));

        /// <summary>幻灯片范围的数组字符串</summary>
        internal static readonly DependencyProperty SlideRangeArrayStringProperty = DependencyProperty.Register(
            "SlideRangeArrayString", typeof(string), typeof(SlideRangeSelector),
            new FrameworkPropertyMetadata(null,FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SlideRangePropertyChanged),
            e => e == null || RegexHelper.Check((string) e));

        /// <summary>是否自动排序幻灯片</summary>
        public static readonly DependencyProperty IsAutoSortProperty = DependencyProperty.Register(
            nameof(IsAutoSort), typeof(bool), typeof(SlideRangeSelector),
            new PropertyMetadata(false));

        /// <summary>包含隐藏的幻灯片</summary>
        public static readonly DependencyProperty IncludeHiddenSlidesProperty = DependencyProperty.Register(
            nameof(IncludeHiddenSlides), typeof(bool), typeof(SlideRangeSelector),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IncludeHiddenPropertyChanged));

        /// <summary>
        ///     PPT 获取 的幻灯片
        /// </summary>
        public static readonly DependencyProperty SlidesProperty = DependencyProperty.Register(nameof(Slides),
            typeof(List<Slide>), typeof(SlideRangeSelector),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Name looked up in the template for the mode list; the other two parts are found by their
        /// literal names in OnApplyTemplate.
        /// </summary>
        public const string SlideRangeModeListBoxName = "PART_SlideRangeModeListBox";
        /// <summary>记录所有可以获取的 范围类型 </summary>
        private readonly Type _enumType = typeof(SlideRangeMode);
        /// <summary>
        /// Resolved in the constructor and used only to log failures caught in RefreshSlideRange.
        /// </summary>
        private readonly IMvxLog _mvxLog;
        /// <summary>
        /// Check box part; the control only sets its label text from resources.
        /// </summary>
        private CheckBox _includeHiddenSlidesNumber;
        /// <summary>
        /// Set on the first Loaded so that Unloaded is subscribed only once, however often the
        /// control is loaded again.
        /// </summary>
        private bool _isLoadedActionPresented;
        private TextBox _slideRangeArrayStringTextBox;
        private ListBox _slideRangeModeListBox;
        /// <summary>
        /// Application of the current DocumentWindow whose WindowSelectionChange is subscribed;
        /// null while nothing is attached.
        /// </summary>
        private Application _gApplication;

        static SlideRangeSelector()
        {
            //重写 依赖属性 的元数据
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SlideRangeSelector),
                new FrameworkPropertyMetadata(typeof(SlideRangeSelector)));
        }

        public SlideRangeSelector()
        {
            // The MvvmCross container must already hold an IMvxLog when the control is created,
            // since the logger is resolved here.
            _mvxLog = MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>();
            Loaded += OnLoaded;
        }

        /// <summary>
        ///     PPT应用程序
        /// </summary>
        private Application GApplication
        {
            get => _gApplication;
            set => _gApplication = value;
        }

        #endregion

        #region #Property

        /// <summary>
        ///     PPT 页面窗口
        /// </summary>
        public DocumentWindow DocumentWindow
        {
            get => (DocumentWindow) GetValue(DocumentWindowProperty);
            set => SetValue(DocumentWindowProperty, value);
        }

        /// <summary>
        ///     PPT 获取 的幻灯片
        /// </summary>
        public List<Slide> Slides
        {
            get => (List<Slide>) GetValue(SlidesProperty);
            set => SetValue(SlidesProperty, value);
        }

        /// <summary>
        ///     获取幻灯片范围的方式
        /// </summary>
        public SlideRangeMode SlideRangeMode
        {
            get => (SlideRangeMode) GetValue(SlideRangeModeProperty);
            set => SetValue(SlideRangeModeProperty, value);
        }

        public bool IsAutoSort
        {
            // IsAutoSort is registered without a change callback, so switching it changes the
            // order only at the next refresh triggered by another property, the template or a
            // selection change.
            get => (bool) GetValue(IsAutoSortProperty);
            set => SetValue(IsAutoSortProperty, value);
        }

        /// <summary>幻灯片范围的数组字符串</summary>
        internal string SlideRangeArrayString
        {
            get => (string) GetValue(SlideRangeArrayStringProperty);
            // SetValue runs the registered validation callback, so a non-null string that fails
            // RegexHelper.Check is rejected with an ArgumentException and the old value stays;
            // null and blank text pass.
            set => SetValue(SlideRangeArrayStringProperty, value);
        }

        /// <summary>
        ///     是否包括 隐藏的 幻灯片 显示 或者 转换
        /// </summary>
        public bool IncludeHiddenSlides
        {
            get => (bool) GetValue(IncludeHiddenSlidesProperty);
            set => SetValue(IncludeHiddenSlidesProperty, value);
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// open
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="routedEventArgs"></param>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // If any part is still missing, ApplyTemplate forces the template to be built, which
            // runs OnApplyTemplate and its refresh when no template was applied yet.
            if (_includeHiddenSlidesNumber == null||_slideRangeArrayStringTextBox == null||_slideRangeModeListBox == null)
            {
                ApplyTemplate();
            }

            // Later Loaded events only repeat the template check above.
            if (_isLoadedActionPresented)
            {
                return;
            }

            Unloaded += OnUnloaded;
            _isLoadedActionPresented = true;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            //模式列表相关
            _slideRangeModeListBox = this.FindChild<ListBox>(SlideRangeModeListBoxName);
            if (_slideRangeModeListBox != null)
            {
                // Offers every SlideRangeMode value, in declaration order, as the list items.
                _slideRangeModeListBox.ItemsSource = Enum.GetValues(_enumType).OfType<SlideRangeMode>();
            }

            //数组字符串相关
            _slideRangeArrayStringTextBox = this.FindChild<TextBox>("PART_SlideRangeArrayStringTextBox");
            if (_slideRangeArrayStringTextBox != null)
                _slideRangeArrayStringTextBox.SetCurrentValue(TextBoxHelper.WatermarkProperty, Properties.Resources.SlideRangeSelector_SlideRangeArrayStringWatermark);

            //包括隐藏的幻灯片
            _includeHiddenSlidesNumber = this.FindChild<CheckBox>("PART_IncludeHiddenSlidesCheckBox");
            if (_includeHiddenSlidesNumber != null)
                _includeHiddenSlidesNumber.Content = Properties.Resources.SlideRangeSelector_IncludingHiddenSlides;

            // Property changes that arrived before the parts existed returned early, so the slide
            // list is built now.
            RefreshSlideRange();
        }

        private void OnSelectionChangeHandler(Selection wn)
        {
            // The event fires for selection changes in any window of the application; only changes
            // in the bound window trigger a refresh.
            if (wn.Application.ActiveWindow != DocumentWindow)
            {
                return;
            }

            RefreshSlideRange();
        }

        private static void SlideRangePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            RefreshSlideRangePropertyChanged(o);
        }

        private static void DocumentWindowPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Selection changes are followed in the application of the current document window.
            if (sender is SlideRangeSelector selector)
            {
                // Detaches first so that the previous Application no longer calls into this
                // control.
                selector.DetachApplication();
                // A null value leaves GApplication null, so no event handler is attached.
                selector.GApplication = (e.NewValue as DocumentWindow)?.Application;
                if (selector.GApplication != null)
                {
                    selector.GApplication.WindowSelectionChange += selector.OnSelectionChangeHandler;
                }
            }

            // Refreshes even when the window is cleared; RefreshSlideRange then returns early and
            // Slides keeps its last value.
            RefreshSlideRangePropertyChanged(sender);
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            DetachApplication();
        }

        private void DetachApplication()
        {
            if (GApplication == null)
            {
                return;
            }

            // The handler is removed while the reference is still available; clearing GApplication
            // first would lose the subscription.
            GApplication.WindowSelectionChange -= OnSelectionChangeHandler;
            GApplication = null;
        }

        private static void IncludeHiddenPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            RefreshSlideRangePropertyChanged(sender);
        }

        private static void RefreshSlideRangePropertyChanged(DependencyObject o)
        {
            if (!(o is SlideRangeSelector r))
                return;

            r.RefreshSlideRange();
        }

        public void RefreshSlideRange()
        {
            // Without the list box, the text box or a window there is nothing to read or show, so
            // Slides is left unchanged.
            if (_slideRangeModeListBox == null || _slideRangeArrayStringTextBox == null || DocumentWindow == null)
            {
                return;
            }

            var newSlides = new List<Slide>();
            try
            {
                //这里应该根据几种不同的方式来获取Slides
                //1.全部Slides
                //2.选中的Slides
                //3.数字的Slides,这个应该需要一个输入文本信息的输入框

                var slideRangeMode = SlideRangeMode;

                // The expression text box is shown only in SlidesArray mode.
                _slideRangeArrayStringTextBox.Visibility = slideRangeMode == SlideRangeMode.SlidesArray
                    ? Visibility.Visible
                    : Visibility.Collapsed;

                var window = DocumentWindow;
                var activePresentation = window.Presentation;

                SlideRange slideRange = null;
                switch (slideRangeMode)
                {
                    //全部Slides
                    case SlideRangeMode.AllSlides:
                        slideRange = activePresentation.Slides.Range();
                        break;
                    //选中的Slides
                    case SlideRangeMode.SelectedSlides:
                        slideRange = window.Selection.SlideRange;
                        break;
                    //数字的Slides
                    case SlideRangeMode.SlidesArray:
                        var slidesArrayCount = activePresentation.Slides.Count;
                        // Example: with 5 slides and the text "2-3,3,9", the helper yields
                        // 2,3,3,9; Distinct gives 2,3,9 and the count filter keeps 2,3.
                        var slidesArray = RegexHelper.GetSlideRangeFromExpression(SlideRangeArrayString)
                            .Distinct()
                            .Where(n => n <= slidesArrayCount).ToArray();
                        // An empty index array becomes a null range, which the next step turns
                        // into an empty list.
                        slideRange = slidesArray.Length == 0 ? null : activePresentation.Slides.Range(slidesArray);
                        break;
                }



                var includeHiddenSlides = IncludeHiddenSlides;

                // A null range yields no slides; a slide is kept when hidden slides are included
                // or when its SlideShowTransition.Hidden is msoFalse.
                var enumerable =
                    (slideRange?.OfType<Slide>() ?? new List<Slide>()).Where(
                        slide => includeHiddenSlides || slide.SlideShowTransition.Hidden == MsoTriState.msoFalse);

                if (IsAutoSort)
                {
                    // Sorting by SlideIndex puts slides in presentation order; otherwise the
                    // SlideRange's own order is kept.
                    newSlides = enumerable.OrderBy(slide => slide.SlideIndex).ToList();
                }
                else
                {
                    newSlides = enumerable.ToList();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the PowerPoint calls or from parsing the expression is
                // logged, and the result becomes an empty list.
                newSlides = new List<Slide>();
                _mvxLog.Error(ex, "fail to get slide range");
            }

            //赋值
            if (Slides != null && Slides.SequenceEqual(newSlides))
            {
                // The lists are compared element by element with default equality, so a refresh
                // with the same slides does not replace the list or notify two-way bindings.
                return;
            }

            Slides = newSlides;
        }

        #endregion
    }
}
