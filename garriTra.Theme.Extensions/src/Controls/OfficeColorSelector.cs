/*
 * A combo box that lists Office colors for a PowerPoint slide: the slide's theme colors followed
 * by its presentation's recent colors, grouped by their Type property. The list is rebuilt when
 * Slide changes and each time the drop-down opens, and the prior selection is carried over. A
 * template button opens a color picker seeded with the selected color. A picked color not already
 * listed is appended to the list and to the presentation's extra colors, then selected. Without a
 * slide there is no list and the picker has no effect.
 */
using ControlzEx.Standard;
using garriTra.Helpers.ComHelper;
using garriTra.Models.Helpers;
using garriTra.Models.OfficeColor;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace garriTra.Theme.Extensions.Controls
{
    [TemplatePart(Name = "PART_MoreColorsButton", Type = typeof(System.Windows.Controls.Button))]
    public class OfficeColorSelector : ComboBox
    {

        /// <summary>
        /// Setting Slide triggers a rebuild of the color list. It is typed as object and passed as
        /// is to the helpers.
        /// </summary>
        public static readonly DependencyProperty SlideProperty =
            DependencyProperty.Register("Slide", typeof(object), typeof(OfficeColorSelector), new FrameworkPropertyMetadata(null, SlideChangedCallback));

        /// <summary>
        /// A change swaps the old GroupStyle out of the control's GroupStyle collection and adds
        /// the new one, so only the style set here is managed.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupStyleProperty =
            DependencyProperty.Register("DefaultGroupStyle", typeof(GroupStyle), typeof(OfficeColorSelector), new FrameworkPropertyMetadata(null, DefaultGroupStyleCallback));

        private Button moreColorsButton;
        private ObservableCollection<OfficeColor> ObservableColors;

        /// <summary>
        /// Parent presentation of the current slide, reset on each rebuild and used to record newly
        /// picked colors.
        /// </summary>
        private Presentation _Presentation;

        static OfficeColorSelector()
        {
            // The theme's default template must contain PART_MoreColorsButton for the picker to be
            // reachable.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OfficeColorSelector), new FrameworkPropertyMetadata(typeof(OfficeColorSelector)));
        }

        public OfficeColorSelector()
        {
            ObservableColors = new ObservableCollection<OfficeColor>();
        }

        public object Slide
        {
            get { return GetValue(SlideProperty); }
            set { SetValue(SlideProperty, value); }
        }

        public GroupStyle DefaultGroupStyle
        {
            get { return (GroupStyle)GetValue(DefaultGroupStyleProperty); }
            set { SetValue(DefaultGroupStyleProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.moreColorsButton = this.GetTemplateChild("PART_MoreColorsButton") as Button;
            if (this.moreColorsButton != null)
            {
                // Detaching first keeps a single handler attached if the template is applied more
                // than once.
                this.moreColorsButton.Click -= MoreColorsButton_Click;
                this.moreColorsButton.Click += MoreColorsButton_Click;
            }
        }

        private static void DefaultGroupStyleCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as OfficeColorSelector;
            if (control == null)
            {
                return;
            }

            var oldValue = e.OldValue as GroupStyle;
            if (oldValue != null)
            {
                control.GroupStyle.Remove(oldValue);
            }

            var newValue = e.NewValue as GroupStyle;
            if (newValue != null)
            {
                control.GroupStyle.Add(newValue);
            }
        }

        private static void SlideChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as OfficeColorSelector;
            if (control == null)
            {
                return;
            }

            control.UpdateColorSources();
        }

        protected override void OnDropDownOpened(System.EventArgs e)
        {
            base.OnDropDownOpened(e);
            // Rebuilding on open picks up recent colors that changed since the last rebuild.
            UpdateColorSources();
        }

        private void MoreColorsButton_Click(object sender, RoutedEventArgs e)
        {
            // The picker opens only when the selected value is an OfficeColor whose brush color is
            // a Color; otherwise the click does nothing.
            if (this.SelectedValue is OfficeColor color && color.Brush.Color is System.Windows.Media.Color c)
            {
                var dialog = new ColorPickerDialog(c);
                dialog.ShowDialog();
                if (dialog.DialogResult == true)
                {
                    var item = new OfficeRecentColor(new SolidColorBrush(dialog.SelectedColor));

                    // Without a slide the picked color is discarded.
                    if (Slide == null)
                    {
                        return;
                    }

                    this.UpdateSelectedValue(item);
                }
            }
        }

        private void UpdateColorSources()
        {
            if (Slide == null)
                return;

            // The selection is captured before ItemsSource is replaced, because the new collection
            // may not contain it.
            var selectedItem = this.SelectedValue as OfficeColor;

            var colors = new List<OfficeColor>();

            var themeColors = OfficeColorHelper.GetThemeColors(Slide);
            colors.AddRange(themeColors);

            this._Presentation = InvokeHelper.ParentOf<Presentation>(Slide);
            var recentColors = OfficeColorHelper.GetRecentColors(this._Presentation);
            colors.AddRange(recentColors);

            this.ObservableColors = new ObservableCollection<OfficeColor>(colors);

            this.ItemsSource = ObservableColors;
            // Grouping by Type separates theme colors from recent colors, and it is applied to the
            // new collection's default view.
            CollectionViewSource.GetDefaultView(ObservableColors).GroupDescriptions?.Add(new PropertyGroupDescription("Type"));

            UpdateSelectedValue(selectedItem);
        }

        private void UpdateSelectedValue(OfficeColor selectedItem)
        {
            if (selectedItem == null)
                return;

            // Matching uses Equals, so an equal color already listed is selected rather than added
            // a second time.
            var added = ObservableColors.FirstOrDefault(color => color.Equals(selectedItem));
            if (added == null)
            {
                ObservableColors.Add(selectedItem);

                // Only colors not already listed are written to the presentation's extra colors as
                // an RGB long; this is skipped when no presentation was found.
                this._Presentation?.ExtraColors.Add(selectedItem.ToRgbLong());

                added = selectedItem;
            }

            // SetCurrentValue changes the selection without replacing any binding on
            // SelectedValue.
            this.SetCurrentValue(SelectedValueProperty, added);
        }
    }
}
