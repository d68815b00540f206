/*
 * A WPF control that turns a chosen mode, typed slide list text and a hidden-slides switch into
 * the Slides sequence for one PowerPoint document window. OnApplyTemplate binds the template parts
 * to the dependency properties. The change callbacks of SlideRangeMode, SlideRangeArrayString and
 * IncludeHiddenSlides each call RefreshSlideRange, which reads DocumentWindow and writes Slides.
 * The text box is visible while SlideRangeArrayEnable is true, which the mode callback sets only
 * for SlidesArray.
 */
using garriTra.Controls.Helpers;
using garriTra.Logger;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using garriTra.Helpers.Converters;
using garriTra.Controls.Converters;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using SlideRangeMode = garriTra.Controls.Helpers.SlideRangeSelector.SlideRangeMode;

namespace garriTra.Controls.Controls
{
    [TemplatePart(Name = SlideRangeModeListBoxName, Type = typeof(SlideRangeSelector))]
    [TemplatePart(Name = "PART_SlideRangeArrayStringTextBox", Type = typeof(SlideRangeSelector))]
    [TemplatePart(Name = "PART_IncludeHiddenSlidesCheckBox", Type = typeof(SlideRangeSelector))]
    public partial class SlideRangeSelector : Control
    {
        /// <summary>
        /// Shared by the TemplatePart attribute and the OnApplyTemplate lookup, so the template
        /// part name only has to match this value.
        /// </summary>
        public const string SlideRangeModeListBoxName = "PART_SlideRangeModeListBox";

        
        /// <summary>
        /// Window whose presentation and selection RefreshSlideRange reads; while it is unset, a
        /// refresh throws inside its try and leaves Slides empty.
        /// </summary>
        public static readonly DependencyProperty DocumentWindowProperty = DependencyProperty.Register(
            nameof(DocumentWindow), typeof(DocumentWindow), typeof(SlideRangeSelector),
            new FrameworkPropertyMetadata(null, DocumentWindowChanged));
            

        /// <summary>
        /// Defaults to AllSlides; WPF calls the change callback only on an actual change, so the
        /// default alone does not trigger a refresh.
        /// </summary>
        public static readonly DependencyProperty SlideRangeModeProperty = DependencyProperty.Register(
            nameof(SlideRangeMode), typeof(SlideRangeMode), typeof(SlideRangeSelector),
            new PropertyMetadata(garriTra.Controls.Helpers.SlideRangeSelector.SlideRangeMode.AllSlides,
                SlideRangeModeChanged));

        /// <summary>
        /// Defaults to true, so hidden slides are kept until this is cleared.
        /// </summary>
        public static readonly DependencyProperty IncludeHiddenSlidesProperty = DependencyProperty.Register(
            nameof(IncludeHiddenSlides), typeof(bool), typeof(SlideRangeSelector),
            new PropertyMetadata(true, IncludeHiddenSlidesChanged));

        /// <summary>
        /// Text from the box reaches this property only after the validation rule accepts it, and
        /// each change recomputes Slides.
        /// </summary>
        public static readonly DependencyProperty SlideRangeArrayStringProperty = DependencyProperty.Register(
            nameof(SlideRangeArrayString), typeof(string), typeof(SlideRangeSelector),
            new PropertyMetadata(null, SlideRangeArrayStringChanged));
            
        /// <summary>
        /// Starts false to match the AllSlides default and is written only by
        /// SlideRangeModeChanged.
        /// </summary>
        internal static readonly DependencyProperty SlideRangeArrayEnableProperty = DependencyProperty.Register(
            nameof(SlideRangeArrayEnable), typeof(bool), typeof(SlideRangeSelector),
            new PropertyMetadata(false));


        /// <summary>
        /// Output of RefreshSlideRange; it binds two-way by default so a bound consumer receives
        /// each new sequence.
        /// </summary>
        public static readonly DependencyProperty SlidesProperty = DependencyProperty.Register(
            nameof(Slides), typeof(IEnumerable<Slide>), typeof(SlideRangeSelector),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Enum type whose values fill the mode list; it is read once because that binding is
        /// OneTime.
        /// </summary>
        public static readonly DependencyProperty SlideRangeModeTypeProperty = DependencyProperty.Register(
            nameof(SlideRangeModeType), typeof(Type), typeof(SlideRangeSelector),
            new PropertyMetadata(typeof(SlideRangeMode)));

            
        /// <summary>
        /// When true, Slides is ordered by SlideIndex rather than by the order the range yields.
        /// </summary>
        public static readonly DependencyProperty IsAutoSortProperty = DependencyProperty.Register(
            nameof(IsAutoSort), typeof(bool), typeof(SlideRangeSelector), new PropertyMetadata(false));
            

        public static readonly DependencyProperty IsMinimalProperty =
            DependencyProperty.Register(
                nameof(IsMinimal), typeof(bool), typeof(SlideRangeSelector), new PropertyMetadata(false));
        

        private Application _pptApp;
        
        /// <summary>
        /// Points the default style key at this type so the theme's style and template for
        /// SlideRangeSelector apply.
        /// </summary>
        static SlideRangeSelector()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SlideRangeSelector),
                new FrameworkPropertyMetadata(typeof(SlideRangeSelector)));
        }


        public SlideRangeSelector()
        {
            Unloaded += SlideRangeSelector_Unloaded;
        }

        
        private Application PptApp
        {
            get => _pptApp;
            set => _pptApp = value;
        }



        public DocumentWindow DocumentWindow
        {
            get => (DocumentWindow)GetValue(DocumentWindowProperty);
            set => SetValue(DocumentWindowProperty, value);
        }
        


        public Type SlideRangeModeType
        {
            get => (Type)GetValue(SlideRangeModeTypeProperty);
            set => SetValue(SlideRangeModeTypeProperty, value);
        }

        public SlideRangeMode SlideRangeMode
        {
            get => (SlideRangeMode)GetValue(SlideRangeModeProperty);
            set => SetValue(SlideRangeModeProperty, value);
        }



        public bool IncludeHiddenSlides
        {
            get => (bool)GetValue(IncludeHiddenSlidesProperty);
            set => SetValue(IncludeHiddenSlidesProperty, value);
        }

        public string SlideRangeArrayString
        {
            get => (string)GetValue(SlideRangeArrayStringProperty);
            set => SetValue(SlideRangeArrayStringProperty, value);
        }

        internal bool SlideRangeArrayEnable
        {
            get => (bool)GetValue(SlideRangeArrayEnableProperty);
            set => SetValue(SlideRangeArrayEnableProperty, value);
        }
        

        public IEnumerable<Slide> Slides
        {
            get => (IEnumerable<Slide>)GetValue(SlidesProperty);
            set => SetValue(SlidesProperty, value);
        }

        public bool IsAutoSort
        {
            get => (bool)GetValue(IsAutoSortProperty);
            set => SetValue(IsAutoSortProperty, value);
        }


       
        public bool IsMinimal
        {
            get => (bool)GetValue(IsMinimalProperty);
            set => SetValue(IsMinimalProperty, value);
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // The two-way SelectedItem binding lets a click set SlideRangeMode, whose callback
            // refreshes Slides, and single selection keeps at most one mode chosen.
            if (GetTemplateChild(SlideRangeModeListBoxName) is ListBox listBox)
            {
                listBox.SetBinding(ItemsControl.ItemsSourceProperty,new Binding(nameof(SlideRangeModeType)){
                    Source = this,
                    Converter = new EnumToValuesConverter(),
                    Mode = BindingMode.OneTime
                });
                
                listBox.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(SlideRangeMode))
                {
                    Source = this,
                    Mode = BindingMode.TwoWay
                });
                
                listBox.SelectionMode=SelectionMode.Single;
            }


            if (GetTemplateChild("PART_SlideRangeArrayStringTextBox") is TextBox textBox)
            {
                // PropertyChanged pushes each keystroke; when the rule fails, WPF keeps the text
                // out of SlideRangeArrayString, so Slides stays as last computed while the box
                // shows the error.
                var binding = new Binding(nameof(SlideRangeArrayString))
                {
                    NotifyOnValidationError = true,
                    ValidatesOnDataErrors = true,
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                binding.ValidationRules.Add(new SlideRangeArrayStringValidationRule());
                textBox.SetBinding(TextBox.TextProperty, binding);
                textBox.SetBinding(VisibilityProperty, new Binding
                {
                    Source = this,
                    Path = new PropertyPath(nameof(SlideRangeArrayEnable)),
                    Converter = new BooleanToVisibilityConverter()
                });
            }

            if (GetTemplateChild("PART_IncludeHiddenSlidesCheckBox") is CheckBox checkBox)
            {
                // IsChecked binds two-way by default, so toggling the box updates
                // IncludeHiddenSlides and triggers a refresh.
                checkBox.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(IncludeHiddenSlides)) { Source = this });
            }
        }
    
        private void PptApp_WindowSelectionChange(Selection Sel)
        {
            // Selection changes in windows other than DocumentWindow are ignored, so only this
            // control's document causes a refresh.
            if (Sel.Application.ActiveWindow != DocumentWindow)
            {
                return;
            }
            RefreshSlideRange();
        }
    
      

        private static void SlideRangeModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // A sender that is not a SlideRangeSelector is ignored; otherwise Slides is recomputed
            // before the text box visibility is updated.
            var slideRangeSelector = obj as SlideRangeSelector;
            var newVal = (SlideRangeMode)args.NewValue;
            if (slideRangeSelector == null)
            {
                return;
            }

            slideRangeSelector.RefreshSlideRange();
            // Leaving SlidesArray hides the text box but keeps its text for a later return.
            slideRangeSelector.SlideRangeArrayEnable = newVal == SlideRangeMode.SlidesArray;
        }
        
        
        /// <summary>
        /// This callback and the next one only recompute Slides; the old and new values are not
        /// read.
        /// </summary>
        private static void SlideRangeArrayStringChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var slideRangeSelector = obj as SlideRangeSelector;
            slideRangeSelector?.RefreshSlideRange();
        }

        private static void IncludeHiddenSlidesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var slideRangeSelector = obj as SlideRangeSelector;
            slideRangeSelector?.RefreshSlideRange();
        }


        /// <summary>
        /// Rebuilds Slides from DocumentWindow, SlideRangeMode, SlideRangeArrayString,
        /// IncludeHiddenSlides and IsAutoSort. Any exception while building the result sets Slides
        /// to an empty list and logs the exception with its type name.
        /// </summary>
        public void RefreshSlideRange()
        {
            try
            {


                var document = DocumentWindow;
                var activePresentation = document.Presentation;
                SlideRange slideRange = null;
                switch (SlideRangeMode)
                {
                    case SlideRangeMode.AllSlides:
                        slideRange = activePresentation.Slides.Range();
                        break;
                    case SlideRangeMode.SelectedSlides:
                        // Uses whatever slides the window's current selection holds.
                        slideRange = document.Selection.SlideRange;
                        break;
                    case SlideRangeMode.SlidesArray:
                        var rngList = new List<int>();
                        var rngArrayStr = SlideRangeArrayString;
                        // The pattern is checked again because code can set SlideRangeArrayString
                        // directly, bypassing the rule; blank or non-matching text leaves the list
                        // empty.
                        if (!string.IsNullOrWhiteSpace(rngArrayStr) &&
                            Regex.IsMatch(rngArrayStr, Constants.SLIDE_RANGE_ARRAY_PATTERN))
                        {
                            // Each match is split at '-' and every number from its smallest to its
                            // largest end is added, so reversed ends work: '5-3' gives rngs [5,3],
                            // start 3 and len 2, which adds 3, 4 and 5.
                            foreach (var splitStr in Regex.Matches(rngArrayStr, Constants.SLIDE_RANGE_SPLIT_PATTERN))
                            {
                                var rngs = splitStr.ToString().Split('-').Select(rngString => Convert.ToInt16(rngString))
                                    .ToArray();
                                var len = Convert.ToInt32(rngs.Max() - rngs.Min());
                                var start = Convert.ToInt32(rngs.Min());
                                rngList.AddRange(Enumerable.Range(start, len + 1));
                            }

                            // Single numbers come from the comma split with dash tokens dropped:
                            // '1,4-6,9' adds 1 and 9 here, after the range numbers 4, 5 and 6.
                            rngList.AddRange(rngArrayStr.Split(',').Where(rng => rng.Length > 0)
                                .Where(rng => !rng.Contains('-')).Select(rng => Convert.ToInt32(rng)));
                        }
                        // Distinct keeps first occurrences, and numbers above the slide count are
                        // dropped: in a 5-slide deck, '2,9' leaves [2]. An empty list gives a null
                        // range instead of calling Range with no indices.
                        rngList = rngList.Distinct().Where(n => n <= activePresentation.Slides.Count).ToList();
                        slideRange = rngList.Count > 0 ? activePresentation.Slides.Range(rngList.ToArray()) : null;
                        break;
                }


                IEnumerable<Slide> enumerable;
                // A null range means no slides were chosen and yields an empty list.
                if (slideRange == null)
                {
                    enumerable = new List<Slide>();
                }
                else if (!IncludeHiddenSlides)
                {
                    // When hidden slides are excluded, only slides whose Hidden state is msoFalse
                    // are kept.
                    enumerable = slideRange.Cast<Slide>().Where(slide =>
                        slide.SlideShowTransition.Hidden == MsoTriState.msoFalse);
                }
                else
                {
                    enumerable = slideRange.Cast<Slide>();
                }

                if (IsAutoSort)
                {
                    // The query is deferred, so the filtering and sorting run when Slides is
                    // enumerated, outside this try.
                    enumerable = enumerable.OrderBy(slide => slide.SlideIndex);
                }

                Slides = enumerable;
            }
            catch (Exception ex)
            {
                Slides = new List<Slide>();
                Log.Error(ex, ex.GetType().Name);
            }
        }
    }
}
