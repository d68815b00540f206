/*
 * A WPF templated control that shows a Color as three numeric fields (hue 0–360, saturation and
 * brightness 0–100) and three radio buttons that pick the active component. When Color changes,
 * its callback reads hue, saturation and brightness from three component objects into NumericH,
 * NumericS and NumericB, with a flag set so those writes are not converted back. When the user
 * edits a field, the three values become an Hsv, with S and B divided by 100, and the converted
 * result is written to Color. Checking a radio button sets NormalComponent to the matching
 * component object, which syncs the radio flags and raises ColorComponentChanged. The template
 * parts are wired only in OnApplyTemplate, and any part that is missing is skipped.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using garriTra.Logger;
using garriTra.Models.ColorSpaces;
using garriTra.Models.Event;
using MahApps.Metro.Controls;

namespace garriTra.Controls.Controls.ColorPicker.Hsl
{
	[TemplatePart(Name = "PART_RadB", Type = typeof(RadioButton))]
	[TemplatePart(Name = "PART_NumericB", Type = typeof(NumericUpDown))]
	[TemplatePart(Name = "PART_RadS", Type = typeof(RadioButton))]
	[TemplatePart(Name = "PART_NumericS", Type = typeof(NumericUpDown))]
	[TemplatePart(Name = "PART_RadH", Type = typeof(RadioButton))]
	[TemplatePart(Name = "PART_NumericH", Type = typeof(NumericUpDown))]
	public class HslDisplay : Control
	{
		#region Private Fields

		/// <summary>
		/// Scratch Hsv reused on every numeric edit; H is held in degrees, while S and V are held
		/// as fractions from 0 to 1.
		/// </summary>
		private readonly Hsv _currentHsv = new Hsv();
		/// <summary>
		/// One instance per control, used both to read component values from a Color and as the
		/// value given to NormalComponent.
		/// </summary>
		private readonly HueComponent _h;
		private readonly SaturationComponent _s;
		private readonly BrightnessComponent _b;
		/// <summary>
		/// True only while ChangeMyColor writes the numeric properties, so NumOnValueChanged
		/// ignores those writes instead of turning them back into a new Color.
		/// </summary>
		private bool _isUpdatingInputs;
		#endregion

		public static DependencyProperty RadHIsCheckedProperty;
		public static DependencyProperty RadSIsCheckedProperty;
		public static DependencyProperty RadBIsCheckedProperty;
		public static DependencyProperty NumericHProperty;
		public static DependencyProperty NumericSProperty;
		public static DependencyProperty NumericBProperty;

		public static DependencyProperty ColorProperty;
		public static DependencyProperty NormalComponentProperty;
		#region static ctor

		static HslDisplay()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(HslDisplay), new FrameworkPropertyMetadata(typeof(HslDisplay)));

			RadHIsCheckedProperty = DependencyProperty.Register("RadHIsChecked", typeof(bool), typeof(HslDisplay), new UIPropertyMetadata(false));
			RadSIsCheckedProperty = DependencyProperty.Register("RadSIsChecked", typeof(bool), typeof(HslDisplay), new UIPropertyMetadata(false));
			RadBIsCheckedProperty = DependencyProperty.Register("RadBIsChecked", typeof(bool), typeof(HslDisplay), new UIPropertyMetadata(false));

			NumericHProperty = DependencyProperty.Register("NumericH", typeof(double?), typeof(HslDisplay), new UIPropertyMetadata(null));
			NumericSProperty = DependencyProperty.Register("NumericS", typeof(double?), typeof(HslDisplay), new UIPropertyMetadata(null));
			NumericBProperty = DependencyProperty.Register("NumericB", typeof(double?), typeof(HslDisplay), new UIPropertyMetadata(null));
			// Color and NormalComponent bind two-way by default, so a plain XAML binding writes
			// changes back to its source.
			ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(HslDisplay), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropChangedCallback));

			NormalComponentProperty = DependencyProperty.Register("NormalComponent", typeof(NormalComponent), typeof(HslDisplay), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropertyChangedCallback));
		}
		#endregion

		#region ctor
		public HslDisplay()
		{
			_h = new HueComponent();
			_b = new BrightnessComponent();
			_s = new SaturationComponent();
		}
		#endregion

		#region properties
		public string StringFormat
		{
			// "N1" shows one decimal place, so a value of 47.26 is displayed as 47.3.
			get { return "N1"; }
		}
		public int HMaxValue
		{
			get { return 360; }
		}

		public int HMinValue
		{
			get { return 0; }
		}

		public int SMaxValue
		{
			get { return 100; }
		}

		public int SMinValue
		{
			get { return 0; }
		}

		/// <summary>
		/// These L bounds are the ones bound to the PART_NumericB field.
		/// </summary>
		public int LMaxValue
		{
			get { return 100; }
		}

		public int LMinValue
		{
			get { return 0; }
		}

		public bool RadHIsChecked
		{
			get { return (bool)GetValue(RadHIsCheckedProperty); }
			set { SetValue(RadHIsCheckedProperty, value); }
		}

		public bool RadSIsChecked
		{
			get { return (bool)GetValue(RadSIsCheckedProperty); }
			set { SetValue(RadSIsCheckedProperty, value); }
		}

		public bool RadBIsChecked
		{
			get { return (bool)GetValue(RadBIsCheckedProperty); }
			set { SetValue(RadBIsCheckedProperty, value); }
		}

		public double? NumericH
		{
			get { return (double?)GetValue(NumericHProperty); }
			set { SetValue(NumericHProperty, value); }
		}

		public double? NumericS
		{
			get { return (double?)GetValue(NumericSProperty); }
			set { SetValue(NumericSProperty, value); }
		}

		public double? NumericB
		{
			get { return (double?)GetValue(NumericBProperty); }
			set { SetValue(NumericBProperty, value); }
		}

		#endregion

		public event EventHandler<EventArgs<NormalComponent>> ColorComponentChanged;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			BindRad();
			BindNumsBinding();
		}

		/// <summary>
		/// For each field found, Maximum and Minimum are bound to the fixed range properties and
		/// StringFormat to one shared binding. Value is bound two-way to its NumericX property, and
		/// ValueChanged is subscribed.
		/// </summary>
		private void BindNumsBinding()
		{

			Binding lStrFormatBinding = new Binding { Source = this, Path = new PropertyPath("StringFormat") };

			var numL = GetTemplateChild("PART_NumericB") as NumericUpDown;
			if (numL != null)
			{
				var bindingL = new Binding { Source = this, Path = new PropertyPath("NumericB"), Mode = BindingMode.TwoWay };
				var lMaxBinding = new Binding { Source = this, Path = new PropertyPath("LMaxValue") };
				var lMinBinding = new Binding { Source = this, Path = new PropertyPath("LMinValue") };

				numL.SetBinding(NumericUpDown.MaximumProperty, lMaxBinding);
				numL.SetBinding(NumericUpDown.MinimumProperty, lMinBinding);
				numL.SetBinding(NumericUpDown.StringFormatProperty, lStrFormatBinding);
				numL.SetBinding(NumericUpDown.ValueProperty, bindingL);
				// The handler reads all three NumericX properties rather than the sender's value,
				// so every field goes through the same conversion.
				numL.ValueChanged += NumOnValueChanged;
			}

			var numS = GetTemplateChild("PART_NumericS") as NumericUpDown;
			if (numS != null)
			{

				var bindingS = new Binding { Source = this, Path = new PropertyPath("NumericS"), Mode = BindingMode.TwoWay };
				var sMaxBinding = new Binding { Source = this, Path = new PropertyPath("SMaxValue") };
				var sMinBinding = new Binding { Source = this, Path = new PropertyPath("SMinValue") };

				numS.SetBinding(NumericUpDown.MaximumProperty, sMaxBinding);
				numS.SetBinding(NumericUpDown.MinimumProperty, sMinBinding);
				numS.SetBinding(NumericUpDown.StringFormatProperty, lStrFormatBinding);
				numS.SetBinding(NumericUpDown.ValueProperty, bindingS);
				numS.ValueChanged += NumOnValueChanged;
			}

			var numH = GetTemplateChild("PART_NumericH") as NumericUpDown;
			if (numH != null)
			{
				var bindingH = new Binding { Source = this, Path = new PropertyPath("NumericH"), Mode = BindingMode.TwoWay };
				var hMaxBinding = new Binding { Source = this, Path = new PropertyPath("HMaxValue") };
				var hMinBinding = new Binding { Source = this, Path = new PropertyPath("HMinValue") };

				numH.SetBinding(NumericUpDown.MaximumProperty, hMaxBinding);
				numH.SetBinding(NumericUpDown.MinimumProperty, hMinBinding);
				numH.SetBinding(NumericUpDown.StringFormatProperty, lStrFormatBinding);
				numH.SetBinding(NumericUpDown.ValueProperty, bindingH);

				numH.ValueChanged += NumOnValueChanged;
			}
		}

		/// <summary>
		/// Each radio's IsChecked is bound two-way to its flag. Checked only fires when a button
		/// becomes checked, so unchecking one never changes NormalComponent.
		/// </summary>
		private void BindRad()
		{
			var radH = GetTemplateChild("PART_RadH") as RadioButton;
			if (radH != null)
			{
				var binding = new Binding { Source = this, Path = new PropertyPath("RadHIsChecked"), Mode = BindingMode.TwoWay };
				radH.SetBinding(ToggleButton.IsCheckedProperty, binding);
				radH.Checked += RaDCheckedOnChecked;
			}
			var radS = GetTemplateChild("PART_RadS") as RadioButton;
			if (radS != null)
			{
				var binding = new Binding { Source = this, Path = new PropertyPath("RadSIsChecked"), Mode = BindingMode.TwoWay };
				radS.SetBinding(ToggleButton.IsCheckedProperty, binding);
				radS.Checked += RadSCheckedOnChecked;
			}
			var radB = GetTemplateChild("PART_RadB") as RadioButton;
			if (radB != null)
			{
				var binding = new Binding { Source = this, Path = new PropertyPath("RadBIsChecked"), Mode = BindingMode.TwoWay };
				radB.SetBinding(ToggleButton.IsCheckedProperty, binding);
				radB.Checked += RadBCheckedOnChecked;
			}
		}
		/// <summary>
		/// Shared by all three fields. It does nothing until all three values are non-null, and
		/// nothing while _isUpdatingInputs is set. Example: H=120, S=50, B=80 gives Hsv(120, 0.5,
		/// 0.8) before conversion.
		/// </summary>
		private void NumOnValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> routedPropertyChangedEventArgs)
		{
			try
			{

				if (!_isUpdatingInputs && NumericH != null && NumericS != null && NumericB != null)
				{
					_currentHsv.H = (double)NumericH;
					_currentHsv.S = (double)NumericS / 100;
					_currentHsv.V = (double)NumericB / 100;
					// Setting Color runs PropChangedCallback and then ChangeMyColor, which
					// rewrites all three fields under the guard flag, so they show the values read
					// back from the new Color.
					Color = _currentHsv.To<ColorSpaceColor>().Value;
				}
			}
			catch (Exception e)
			{
				// Conversion errors are logged and swallowed, which leaves Color at its previous
				// value.
				Log.Error(e, "CatchHslDispalyLog");
			}
		}


		#region Color Dependency Property

		[Category("ColorPicker")]
		public Color Color
		{
			get { return (Color)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}
		private static void PropChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// WPF calls this only when the new value differs from the old one, so assigning an
			// equal Color raises no ColorChanged.
			var colorProperty = (Color)e.NewValue;
			((HslDisplay)d).ChangeMyColor(colorProperty);
		}
		private void ChangeMyColor(Color color)
		{
			// Reset in finally so the guard clears even if a component's Value throws.
			_isUpdatingInputs = true;
			try
			{
				NumericH = _h.Value(color);
				NumericS = _s.Value(color);
				NumericB = _b.Value(color);
			}
			finally
			{
				_isUpdatingInputs = false;
			}
			// Raised after the fields are updated and outside the guard, so handlers see the new
			// numeric values.
			ColorChanged?.Invoke(this, new EventArgs<Color>(color));
		}
		public event EventHandler<EventArgs<Color>> ColorChanged;
		#endregion

		#region ColorComponentName Dependency Property

		[Category("ColorPicker")]
		public NormalComponent NormalComponent
		{
			get { return (NormalComponent)GetValue(NormalComponentProperty); }
			set { SetValue(NormalComponentProperty, value); }
		}

		private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Exceptions from OnNameChanged are logged and not rethrown, so they do not escape the
			// property set.
			try
			{
				var nameProperty = (NormalComponent)e.NewValue;
				((HslDisplay)d).OnNameChanged(nameProperty);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "OnNamePropertyChangedCallbackLog");
			}
		}

		private void OnNameChanged(NormalComponent newName)
		{
			// Matches on Name; for a known key only that one flag is set true and the other two
			// are left as they are. An unrecognised name clears all three. ColorComponentChanged
			// is raised in every case.
			if (newName.Name == LanguageKey.H)
				RadHIsChecked = true;
			else if (newName.Name == LanguageKey.S)
				RadSIsChecked = true;
			else if (newName.Name == LanguageKey.B)
				RadBIsChecked = true;
			else
			{
				RadHIsChecked = false;
				RadSIsChecked = false;
				RadBIsChecked = false;
			}
			ColorComponentChanged?.Invoke(this, new EventArgs<NormalComponent>(newName));
		}
		#endregion

		#region Private Member

		/// <summary>
		/// Its radio is already checked, so when OnNameChanged sets RadHIsChecked to true again the
		/// value is unchanged and Checked does not fire a second time.
		/// </summary>
		private void RaDCheckedOnChecked(object sender, RoutedEventArgs e)
		{
			NormalComponent = _h;
		}
		private void RadSCheckedOnChecked(object sender, RoutedEventArgs e)
		{
			NormalComponent = _s;
		}
		private void RadBCheckedOnChecked(object sender, RoutedEventArgs e)
		{
			NormalComponent = _b;
		}
		#endregion
	}
}
