/*
 * Shows a drop-down of Office colors for the object in Slide: theme colors from OfficeColorHelper,
 * followed by recent colors read from that object's parent presentation, grouped by their Type.
 * Setting Slide rebuilds the list. SelectedOfficeColor and the ComboBox's SelectedItem are kept in
 * step in both directions, and _isUpdatingSelection stops the two callbacks from feeding each
 * other. The template's toggle button and popup follow IsDropDownOpen. Its button opens a color
 * picker, and the chosen color is added to the presentation's extra colors and then selected.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using garriTra.Controls.Controls.ColorPicker;
using garriTra.Models.Helpers;
using garriTra.Models.OfficeColor;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;

namespace garriTra.Controls.Controls
{
  [TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
  [TemplatePart(Name = "PART_Button", Type = typeof(Button))]
  [TemplatePart(Name = "PART_ToggleButton", Type = typeof(ToggleButton))]
  public class OfficeColorSelector : ComboBox
  {
    public static readonly DependencyProperty SlideProperty;
    public static readonly DependencyProperty DefaultGroupStyleProperty;
    public static readonly DependencyProperty SelectedOfficeColorProperty;

    /// <summary>
    /// Set while OnSelectionChanged pushes SelectedItem into SelectedOfficeColor, so that
    /// OnSelectedOfficeColorChanged does not write the same value back into SelectedItem.
    /// </summary>
    private bool _isUpdatingSelection;
    /// <summary>
    /// Replaced by a new collection on every RefreshColors; CoerceSelectedOfficeColor searches
    /// whichever instance is current.
    /// </summary>
    private ObservableCollection<OfficeColor> _colors;
    /// <summary>
    /// Resolved in RefreshColors from Slide's "Parent" property and null while Slide is null; it
    /// supplies recent colors and receives custom ones.
    /// </summary>
    private Presentation _presentation;

    static OfficeColorSelector()
    {
      SlideProperty = DependencyProperty.Register("Slide", typeof(object), typeof(OfficeColorSelector),
        new FrameworkPropertyMetadata(null, OnSlideChanged));
      DefaultGroupStyleProperty = DependencyProperty.Register("DefaultGroupStyle", typeof(GroupStyle), typeof(OfficeColorSelector),
        new PropertyMetadata(null, OnDefaultGroupStyleChanged));
      // Two-way by default, so a binding on SelectedOfficeColor receives picks made in the
      // drop-down; coercion runs before the change callback.
      SelectedOfficeColorProperty = DependencyProperty.Register("SelectedOfficeColor", typeof(OfficeColor), typeof(OfficeColorSelector),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedOfficeColorChanged, CoerceSelectedOfficeColor));
      DefaultStyleKeyProperty.OverrideMetadata(typeof(OfficeColorSelector), new FrameworkPropertyMetadata(typeof(OfficeColorSelector)));
    }

    public OfficeColorSelector()
    {
      _colors = new ObservableCollection<OfficeColor>();
    }

    public GroupStyle DefaultGroupStyle
    {
      get { return (GroupStyle)GetValue(DefaultGroupStyleProperty); }
      set { SetValue(DefaultGroupStyleProperty, value); }
    }

    public object Slide
    {
      get { return GetValue(SlideProperty); }
      set { SetValue(SlideProperty, value); }
    }

    public OfficeColor SelectedOfficeColor
    {
      get { return (OfficeColor)GetValue(SelectedOfficeColorProperty); }
      set { SetValue(SelectedOfficeColorProperty, value); }
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // One binding with this control as source serves both parts, so the toggle button and the
      // popup track IsDropDownOpen; a part that is absent from the template is skipped.
      var binding = new Binding(IsDropDownOpenProperty.Name) { Source = this };
      (GetTemplateChild("PART_ToggleButton") as ToggleButton)?.SetBinding(ToggleButton.IsCheckedProperty, binding);
      (GetTemplateChild("PART_Popup") as Popup)?.SetBinding(Popup.IsOpenProperty, binding);
      if (GetTemplateChild("PART_Button") is Button button)
      {
        button.Click += OnCustomColorButtonClick;
      }
    }

    private static void OnDefaultGroupStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is OfficeColorSelector selector))
      {
        return;
      }
      // Removing the old style before adding the new one swaps the entry when DefaultGroupStyle is
      // replaced, instead of piling up styles.
      if (e.OldValue is GroupStyle oldStyle)
      {
        selector.GroupStyle.Remove(oldStyle);
      }
      if (e.NewValue is GroupStyle newStyle)
      {
        selector.GroupStyle.Add(newStyle);
      }
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
      // Raised before the base call and cleared afterwards, so any SelectedOfficeColor change made
      // during this window is not echoed back into SelectedItem.
      _isUpdatingSelection = true;
      base.OnSelectionChanged(e);
      SetCurrentValue(SelectedOfficeColorProperty, SelectedItem as OfficeColor);
      _isUpdatingSelection = false;
    }

    private static void OnSlideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((OfficeColorSelector)d).RefreshColors();
    }

    private static void OnSelectedOfficeColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is OfficeColorSelector selector) || selector._isUpdatingSelection)
      {
        return;
      }
      selector.SelectedItem = e.NewValue;
    }

    private static object CoerceSelectedOfficeColor(DependencyObject d, object baseValue)
    {
      if (!(d is OfficeColorSelector selector))
      {
        return null;
      }
      var currentColor = baseValue as OfficeColor;
      // Only theme colors are touched; other types and null pass through unchanged.
      if (currentColor != null && currentColor.Type == OfficeColorType.ThemeColor)
      {
        var match = selector._colors.FirstOrDefault(color => color.Equals(currentColor));
        if (match != null)
        {
          // The incoming object itself is given a clone of the listed entry's brush, so a theme
          // color set from outside shows the brush of the current slide's theme.
          currentColor.Brush = match.Brush.Clone();
        }
      }
      return currentColor;
    }

    private void OnCustomColorButtonClick(object sender, RoutedEventArgs e)
    {
      // The dialog starts at the current color, or at default(Color), whose four channels are all
      // zero, when nothing is selected.
      var dialog = new ColorPickerDialog(SelectedOfficeColor?.Brush.Color ?? default(Color));
      dialog.ShowDialog();
      if (dialog.DialogResult != true)
      {
        return;
      }
      var recentColor = new OfficeRecentColor(new SolidColorBrush(dialog.SelectedColor));
      // Without a slide the picked color is discarded, even though the dialog was confirmed.
      if (Slide == null)
      {
        return;
      }
      _colors.Add(recentColor);
      // RefreshColors then builds a new collection from the helpers, so the list shown afterwards
      // comes from them rather than from the local Add.
      _presentation?.ExtraColors.Add(recentColor.Rgb);
      RefreshColors();
      // SetCurrentValue selects the new color without replacing a binding that is set on
      // SelectedOfficeColor.
      SetCurrentValue(SelectedOfficeColorProperty, recentColor);
    }

    private void RefreshColors()
    {
      // Theme colors come first and recent colors after them; with a null Slide the presentation
      // is null as well.
      var colors = new List<OfficeColor>();
      colors.AddRange(OfficeColorHelper.GetThemeColors(Slide));
      var slide = Slide;
      _presentation = slide == null
        ? null
        : garriTra.Helpers.ComHelper.InvokeHelper.InvokeGetProperty<Presentation>(slide, "Parent", true);
      colors.AddRange(OfficeColorHelper.GetRecentColors(_presentation));
      // Every call creates a new collection and adds a grouping by "Type" to its default view, so
      // the drop-down groups items by OfficeColorType.
      _colors = new ObservableCollection<OfficeColor>(colors);
      ItemsSource = _colors;
      ((CollectionView)CollectionViewSource.GetDefaultView(_colors)).GroupDescriptions.Add(new PropertyGroupDescription("Type"));
    }
  }
}
