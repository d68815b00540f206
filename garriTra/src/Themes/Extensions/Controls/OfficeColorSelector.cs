/*
 * ComboBox of Office colours tied to a slide. Whenever Slide changes or the drop-down opens, the
 * item list is rebuilt from the slide's scheme colours plus the recent colours of its parent
 * presentation, grouped by GroupName, and the previous selection is re-applied. The template's
 * more-colours button opens ColorPickerDialog seeded with the selected colour. A confirmed pick
 * goes through Save, which appends any colour not already listed to both the items and the
 * presentation's ExtraColors before selecting it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ComHelper;
using garriTra.Models.Office;
using JetBrains.Annotations;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using garriTra.Models.OfficeColor;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Themes.Extensions.Controls
{
    [TemplatePart(Name = "PART_MoreColorsButton", Type = typeof(Button))]
	public class OfficeColorSelector : ComboBox
	{
	    public static readonly DependencyProperty SlideProperty = DependencyProperty.Register(
	        nameof(Slide), typeof(object), typeof(OfficeColorSelector), new FrameworkPropertyMetadata(null, UpdateSlide));

	    public static readonly DependencyProperty DefaultGroupStyleProperty =
	        DependencyProperty.Register(nameof(DefaultGroupStyle), typeof(GroupStyle), typeof(OfficeColorSelector),
	            new FrameworkPropertyMetadata(null, UpdateItemsGroupStyle));


	    public object Slide
	    {
	        get => GetValue(SlideProperty);
	        set => SetValue(SlideProperty, value);
	    }

	    public GroupStyle DefaultGroupStyle
	    {
	        get => (GroupStyle) GetValue(DefaultGroupStyleProperty);
	        set => SetValue(DefaultGroupStyleProperty, value);
	    }

        static OfficeColorSelector() => DefaultStyleKeyProperty.OverrideMetadata(typeof(OfficeColorSelector), new FrameworkPropertyMetadata(typeof(OfficeColorSelector)));

	    private Button _moreColorsButton;
        public override void OnApplyTemplate()
	    {
	        base.OnApplyTemplate();
	        _moreColorsButton = GetTemplateChild("PART_MoreColorsButton") as Button;
	        if (_moreColorsButton == null) return;
	        // Detaching first keeps a reapplied template from subscribing the same button twice.
	        _moreColorsButton.Click      -= MoreColorsButton_OnClick;
	        _moreColorsButton.Click      += MoreColorsButton_OnClick;
	    }

	    private static void UpdateItemsGroupStyle([NotNull] DependencyObject d, [NotNull] DependencyPropertyChangedEventArgs e)
	    {
	        if (!(d is OfficeColorSelector selector)) return;
            // Swaps the previous default group style for the new one, leaving any other group
            // styles in place.
            if (e.OldValue is GroupStyle oldValue) selector.GroupStyle.Remove(oldValue);
            if (e.NewValue is GroupStyle newValue) selector.GroupStyle.Add(newValue);
	    }

	    private static void UpdateSlide([NotNull] DependencyObject d, [NotNull] DependencyPropertyChangedEventArgs e)
	    {
	        if (!(d is OfficeColorSelector selector)) return;
	        selector.UpdateSource();
	    }

	    protected override void OnDropDownOpened(EventArgs e)
	    {
	        base.OnDropDownOpened(e);
	        UpdateSource();
	    }

	    private Presentation _source;
	    private ObservableCollection<OfficeColor> _source2 = new ObservableCollection<OfficeColor>();
	    private void MoreColorsButton_OnClick([NotNull] object sender, [NotNull] RoutedEventArgs e)
	    {
	        // With no OfficeColor selected there is no colour to seed the dialog, so the button
	        // does nothing.
	        if (!(SelectedItem is OfficeColor selected)) return;

	        var color = new ColorPickerDialog(selected.Color.Color);
	        color.ShowDialog();

	        if (color.DialogResult != true) return;

	        var recent = new OfficeRecentColor(new SolidColorBrush(color.SelectedColor));

            // The Slide check comes after the dialog, so a colour picked while no slide is set is
            // discarded.
            if (Slide == null) return;
	        Save(recent);
	    }

        /// <summary>
        /// A new collection is built on every call, replacing the previous one.
        /// </summary>
        private void UpdateSource()
	    {
	        if (Slide == null) return;
	        var currentSelection = SelectedItem as OfficeColor;


	        var items = new List<OfficeColor>();
	        items.AddRange(Slide.GetStandarSchemeColor());

	        _source = Slide.ParentOf<Presentation>();
            items.AddRange(OfficeColor.GetRecentColor(_source));


	        _source2 = new ObservableCollection<OfficeColor>(items);
	        ItemsSource = _source2;
	        CollectionViewSource.GetDefaultView(_source2).GroupDescriptions?.Add(new PropertyGroupDescription(nameof(OfficeColor.GroupName)));

	        // Re-applying the old selection via Save means a colour missing from the rebuilt list
	        // is appended and also added to the presentation's ExtraColors.
	        Save(currentSelection);
	    }

        private void Save(OfficeColor color)
        {
            if (color == null) return;

            // Matching uses the == operator on OfficeColor.
            var match = _source2.FirstOrDefault(c => c == color);
            if (match == null)
            {
                _source2.Add(color);
                // _source is null until UpdateSource has run with a Slide set, and in that case
                // only the local list grows.
                _source?.ExtraColors.Add(color.RGB);
                match = color;
            }

            // Writes SelectedValue rather than SelectedItem.
            SetValue(SelectedValueProperty, match);
        }

    }
}
