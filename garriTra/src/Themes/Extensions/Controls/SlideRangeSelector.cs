/*
 * Keeps the Slides list in step with a PowerPoint document window, chosen by a mode: all slides,
 * the window's selected slides, or slide numbers typed as a range string. OnApplyTemplate finds
 * the mode list box, range text box and hidden-slides check box, and RefreshSlideRange does
 * nothing until the list box, the text box and DocumentWindow are all present. Changes to the
 * mode, the range string, the hidden-slides flag or the document window, and selection changes in
 * the attached application, lead to RefreshSlideRange. The application's selection event is
 * attached when DocumentWindow is set, and detached when the window is replaced or the control
 * unloads.
 */
namespace garriTra.Themes.Extensions.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.Extensions.Logging;
    using Microsoft.Office.Interop.PowerPoint;
    using MvvmCross;

    using MahApps.Metro.Controls;
    using PageRanges;

    [TemplatePart(Name = SlideRangeModeListBoxName, Type = typeof(SlideRangeSelector))]
    [TemplatePart(
        Name = "PART_SlideRangeArrayStringTextBox",
        Type = typeof(SlideRangeSelector))]
    [TemplatePart(
        Name = "PART_IncludeHiddenSlidesCheckBox",
        Type = typeof(SlideRangeSelector))]
    public partial class SlideRangeSelector : Control
    {
        /// <summary>
        /// The same constant names the part in the TemplatePart attribute and in the lookup in
        /// OnApplyTemplate, so the two cannot drift apart.
        /// </summary>
        public const string SlideRangeModeListBoxName = "PART_SlideRangeModeListBox";

        public static readonly DependencyProperty DocumentWindowProperty =
            DependencyProperty.Register("DocumentWindow", typeof(DocumentWindow), typeof(SlideRangeSelector), new FrameworkPropertyMetadata(null, OnDocumentWindowChanged));

        /// <summary>
        /// Slides is the control's output and binds two-way by default. It has no change callback,
        /// so a value set from outside triggers no refresh and is replaced on the next refresh that
        /// finds a different list.
        /// </summary>
        public static readonly DependencyProperty SlidesProperty =
            DependencyProperty.Register("Slides", typeof(List<Slide>), typeof(SlideRangeSelector),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Defaults to AllSlides. Each change goes through ApplyThumbnailsEffect to Refresh, which
        /// also shows or hides the range text box.
        /// </summary>
        public static readonly DependencyProperty SlideRangeModeProperty =
            DependencyProperty.Register("SlideRangeMode", typeof(SlideRangeMode), typeof(SlideRangeSelector),
                new FrameworkPropertyMetadata(SlideRangeMode.AllSlides, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ApplyThumbnailsEffect));

        public static readonly DependencyProperty IncludeHiddenSlidesProperty =
            DependencyProperty.Register("IncludeHiddenSlides", typeof(bool), typeof(SlideRangeSelector),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIncludeHiddenSlidesChanged));

        /// <summary>
        /// Validate accepts every value, null included, so no range string is rejected here.
        /// Unparsed text only affects which slides RefreshSlideRange selects.
        /// </summary>
        internal static readonly DependencyProperty SlideRangeArrayStringProperty =
            DependencyProperty.Register("SlideRangeArrayString", typeof(string), typeof(SlideRangeSelector),
               new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSlideRangeArrayStringPropertyChanged),
               Validate);

        /// <summary>
        /// IsAutoSort has no change callback, so toggling it takes effect only on the next refresh
        /// triggered by something else.
        /// </summary>
        public static readonly DependencyProperty IsAutoSortProperty =
            DependencyProperty.Register("IsAutoSort", typeof(bool), typeof(SlideRangeSelector),
               new PropertyMetadata(false));

        readonly ILogger logger;
        readonly Type slideRangeModeType;

        CheckBox includeHiddenSlidesCheckBox;
        /// <summary>
        /// Set on the first Loaded event so the Unloaded handler is attached only once, even if the
        /// control is loaded again.
        /// </summary>
        bool constructed;
        TextBox slideRangeArrayStringTextBox;
        ListBox slideRangeModeListBox;

        Microsoft.Office.Interop.PowerPoint.Application application;
        Microsoft.Office.Interop.PowerPoint.Application PowerPointApplication
        {
            get
            {
                return this.application;
            }

            set
            {
                this.application = value;
            }
        }

        static SlideRangeSelector()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SlideRangeSelector), new FrameworkPropertyMetadata(typeof(SlideRangeSelector)));
        }

        public SlideRangeSelector()
        {
            this.slideRangeModeType = typeof(SlideRangeMode);
            this.logger = MvvmCross.Mvx.IoCProvider.Resolve<ILogger>();

            // If any part was not found yet, ApplyTemplate is called so the named parts can be
            // looked up before the control is used.
            this.Loaded += (a, b) =>
            {
                if (this.includeHiddenSlidesCheckBox == null || this.slideRangeArrayStringTextBox == null || this.slideRangeModeListBox == null)
                {
                    this.ApplyTemplate();
                }

                if (this.constructed)
                {
                    return;
                }

                this.Unloaded += this.OnUnloaded;
                this.constructed = true;
            };
        }

        public DocumentWindow DocumentWindow
        {
            get => (DocumentWindow)this.GetValue(DocumentWindowProperty);
            set => this.SetValue(DocumentWindowProperty, value);
        }

        public List<Slide> Slides
        {
            get => (List<Slide>)GetValue(SlidesProperty);
            set => SetValue(SlidesProperty, value);
        }

        public SlideRangeMode SlideRangeMode
        {
            get => (SlideRangeMode)this.GetValue(SlideRangeModeProperty);
            set => this.SetValue(SlideRangeModeProperty, value);
        }

        public bool IsAutoSort
        {
            get => (bool)this.GetValue(IsAutoSortProperty);
            set => this.SetValue(IsAutoSortProperty, value);
        }

        public bool IncludeHiddenSlides
        {
            get => (bool)this.GetValue(IncludeHiddenSlidesProperty);
            set => this.SetValue(IncludeHiddenSlidesProperty, value);
        }


        internal string SlideRangeArrayString
        {
            get => (string)this.GetValue(SlideRangeArrayStringProperty);
            set => this.SetValue(SlideRangeArrayStringProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.slideRangeModeListBox = TreeHelper.FindChild<ListBox>(this, SlideRangeModeListBoxName);
            if (this.slideRangeModeListBox != null)
            {
                // Every value of the SlideRangeMode enum becomes a choice in the list, so a new
                // enum member appears without further changes here.
                this.slideRangeModeListBox.ItemsSource = Enum.GetValues(this.slideRangeModeType).OfType<SlideRangeMode>();
            }

            this.slideRangeArrayStringTextBox = TreeHelper.FindChild<TextBox>(this, "PART_SlideRangeArrayStringTextBox");
            if (this.slideRangeArrayStringTextBox != null)
            {
                this.slideRangeArrayStringTextBox.SetValue(TextBoxHelper.WatermarkProperty, Properties.Resources.SlideRangeSelector_SlideRangeArrayStringWatermark);
            }

            this.includeHiddenSlidesCheckBox = TreeHelper.FindChild<CheckBox>(this, "PART_IncludeHiddenSlidesCheckBox");

            // Refreshes now because RefreshSlideRange returns early while the parts are still
            // null.
            this.RefreshSlideRange();
        }

        /// <summary>
        /// The selector follows the selection of the PowerPoint application its window belongs to.
        /// </summary>
        static void OnDocumentWindowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is SlideRangeSelector slideRangeSelector))
            {
                return;
            }

            // Detaching first stops the previous application from calling into this control after
            // the window changes. A null window leaves no application attached.
            slideRangeSelector.DetachApplication();
            slideRangeSelector.PowerPointApplication = (e.NewValue as DocumentWindow)?.Application;
            if (slideRangeSelector.PowerPointApplication != null)
            {
                slideRangeSelector.PowerPointApplication.WindowSelectionChange += slideRangeSelector.OnWindowSelectionChange;
            }

            slideRangeSelector.RefreshSlideRange();
        }

        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.DetachApplication();
        }

        void DetachApplication()
        {
            if (this.PowerPointApplication != null)
            {
                this.PowerPointApplication.WindowSelectionChange -= this.OnWindowSelectionChange;
                this.PowerPointApplication = null;
            }
        }

        void OnWindowSelectionChange(Selection selection)
        {
            // The application raises this event for selection changes in any of its windows.
            // Changes in other windows are ignored.
            if (selection.Application.ActiveWindow != this.DocumentWindow)
            {
                return;
            }

            this.RefreshSlideRange();
        }

        static void ApplyThumbnailsEffect(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Refresh(d);
        }

        /// <summary>
        /// Returns true for null and for any string alike.
        /// </summary>
        static bool Validate(object value)
        {
            var text = value as string;
            if (text == null)
            {
                return true;
            }

            return true;
        }

        static void OnSlideRangeArrayStringPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Refresh(d);
        }

        static void OnIncludeHiddenSlidesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Refresh(d);
        }

        static void Refresh(DependencyObject d)
        {
            if (!(d is SlideRangeSelector slideRangeSelector))
            {
                return;
            }

            slideRangeSelector.RefreshSlideRange();
        }

        public void RefreshSlideRange()
        {
            // Without the parts or a window the current Slides value is left untouched.
            if (slideRangeModeListBox == null || slideRangeArrayStringTextBox == null || this.DocumentWindow == null)
            {
                return;
            }

            // Starts empty, so if anything in the try block throws, the error is logged and Slides
            // is set to an empty list, unless it already holds an empty one.
            var slides = new List<Slide>();

            try
            {
                var includeHiddenSlides = this.IncludeHiddenSlides;

                // The range text box is shown only in SlidesArray mode.
                slideRangeArrayStringTextBox.Visibility = this.SlideRangeMode == SlideRangeMode.SlidesArray ?
                    Visibility.Visible : Visibility.Collapsed;
                var documentWindow = this.DocumentWindow;
                var presentation = documentWindow.Presentation;
                SlideRange sourceRange = null;
                switch (this.SlideRangeMode)
                {
                    case SlideRangeMode.AllSlides:

                        sourceRange = presentation.Slides.Range();
                        break;
                    case SlideRangeMode.SelectedSlides:
                        sourceRange = documentWindow.Selection.SlideRange;
                        break;
                    case SlideRangeMode.SlidesArray:
                        // If the parser yields 1, 3, 3 and 9 for a five-slide presentation,
                        // Distinct and the count filter leave 1 and 3, kept in the order the
                        // parser gave them.
                        var presentationSlidesCount = presentation.Slides.Count;
                        var presentationSlidesRange = PageRangeParser.ParsePageNumbers(this.SlideRangeArrayString)
                            .Distinct()
                            .Where(n => n <= presentationSlidesCount)
                            .ToArray();

                        // An empty number list gives a null range, which the code below turns into
                        // an empty list.
                        sourceRange = presentationSlidesRange.Any() ? presentation.Slides.Range(presentationSlidesRange) : null;
                        break;
                }

                var allSlides = (sourceRange != null ?
                    sourceRange.OfType<Slide>()
                        .Where(a =>
                        {
                            if (includeHiddenSlides)
                            {
                                return true;
                            }

                            // A slide is kept only when Hidden is exactly msoFalse, so any other
                            // tri-state value counts as hidden when hidden slides are excluded.
                            if (a.SlideShowTransition.Hidden != Microsoft.Office.Core.MsoTriState.msoFalse)
                            {
                                return false;
                            }

                            return true;
                        })
                    :
                    new List<Slide>()
                );

                // Sorting by SlideIndex puts slides in presentation order. Otherwise the range
                // order is kept, which in SlidesArray mode follows the order of the typed numbers.
                if (this.IsAutoSort)
                {
                    slides = allSlides.OrderBy(slide => slide.SlideIndex)
                        .ToList();
                }
                else
                {
                    slides = allSlides.ToList();
                }
            }
            catch (Exception ex)
            {
                logger.LogError(
                    ex,
                    $"{nameof(RefreshSlideRange)} failed");
            }

            // When the new list equals the old one item for item, Slides is not reassigned, so
            // bindings see no change. A null Slides always receives the new list.
            var oldSlides = this.Slides;
            var noChange = oldSlides?.SequenceEqual(slides) == true;
            if (noChange)
            {
                return;
            }

            this.Slides = slides;
        }
    }
}
