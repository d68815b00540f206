/*
 * Shows a WPF Color as four editable CMYK values in a templated control and keeps the two in sync
 * in both directions. When Color changes from outside, OnColorChanged converts it to Cmyk through
 * ColorSpaceColor, writes the four Numeric properties and raises ColorChanged. When the user edits
 * a NumericUpDown part, its two-way binding updates the matching Numeric property and
 * TxtValueChanged converts all four back into Color. The _innerEvent flag and the _color field
 * keep each direction from feeding back into the other. DisplayMode picks between raw values and
 * percentages and sets the unit text shown beside each field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using garriTra.Controls.Helpers.ExtensionMethods;
using garriTra.Logger;
using garriTra.Models.ColorSpaces;
using garriTra.Models.Event;

namespace garriTra.Controls.Controls.ColorPicker.Cmyk
{
    /// <summary>
    /// Each named part is optional: OnApplyTemplate looks each one up by name and binds it only if
    /// it exists with the listed type.
    /// </summary>
    [TemplatePart(Name = "PART_TxtYUnit", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_NumericK", Type = typeof(MahApps.Metro.Controls.NumericUpDown))]
    [TemplatePart(Name = "PART_TxtCUnit", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_NumericY", Type = typeof(MahApps.Metro.Controls.NumericUpDown))]
    [TemplatePart(Name = "PART_TxtMUnit", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_NumericC", Type = typeof(MahApps.Metro.Controls.NumericUpDown))]
    [TemplatePart(Name = "PART_NumericM", Type = typeof(MahApps.Metro.Controls.NumericUpDown))]
    [TemplatePart(Name = "PART_TxtKUnit", Type = typeof(TextBlock))]
    public class CmykDisplay : System.Windows.Controls.Control
    {
        #region DP

        /// <summary>
        /// The four Numeric properties are nullable and default to null; they stay null until
        /// UpdateNumeric first runs, and TxtValueChanged ignores edits while any of them is null.
        /// </summary>
        public static DependencyProperty NumericCProperty;
        public static DependencyProperty NumericMProperty;
        public static DependencyProperty NumericYProperty;
        public static DependencyProperty NumericKProperty;
        /// <summary>
        /// Unit texts default to empty and are switched between empty and "%" by
        /// OnDisplayModeChanged; TxtParseBinding shows them in the matching unit TextBlock parts.
        /// </summary>
        public static DependencyProperty TxtCUnitProperty;
        public static DependencyProperty TxtMUnitProperty;
        public static DependencyProperty TxtYUnitProperty;
        public static DependencyProperty TxtKUnitProperty;
        /// <summary>
        /// Color binds two-way by default, so a color produced by TxtValueChanged flows back to
        /// whatever the Color property is bound to.
        /// </summary>
        public static DependencyProperty ColorProperty;
        public static DependencyProperty DisplayModeProperty;
        /// <summary>
        /// False only while UpdateNumeric writes the four fields; those writes reach the
        /// NumericUpDown parts through their bindings and raise ValueChanged, and this flag makes
        /// TxtValueChanged ignore those events so a half-updated set of channels is never converted
        /// back.
        /// </summary>
        private bool _innerEvent = true;
        /// <summary>
        /// Holds Black at first and afterwards the last color built from the numeric fields;
        /// OnColorChanged compares against it to tell a change that came from TxtValueChanged apart
        /// from one that came from outside.
        /// </summary>
        private System.Windows.Media.Color _color;
        /// <summary>
        /// A single reusable buffer: TxtValueChanged overwrites all four channels on each edit
        /// before converting it.
        /// </summary>
        private readonly garriTra.Models.ColorSpaces.Cmyk _cmyk;
        /// <summary>
        /// Raised from ElementTextChanged, after the numeric fields were refreshed for a Color set
        /// from outside; a Color set by TxtValueChanged matches _color and does not reach it.
        /// </summary>
        public event EventHandler<EventArgs<System.Windows.Media.Color>> ColorChanged;

        #endregion

        static CmykDisplay()
        {
            // Points the default style key at this type so WPF looks up the control's template in
            // the theme style keyed by CmykDisplay.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CmykDisplay), new FrameworkPropertyMetadata(typeof(CmykDisplay)));
            // Registering here guarantees the DependencyProperty fields are set before any
            // instance or XAML reads them.
            RegistryProperty();
        }

        public CmykDisplay()
        {
            // Matches the Color default of Black, so OnColorChanged's comparison against _color
            // starts from the same value the property holds.
            _color = System.Windows.Media.Colors.Black;
            _cmyk = new garriTra.Models.ColorSpaces.Cmyk();
        }



        public string StringFormat { get; } = "0.##";
        /// <summary>
        /// MinValue and MaxValue are bound as the range of every numeric part, so each field is
        /// limited to 0 through 100 in both display modes.
        /// </summary>
        public int MaxValue { get; } = 100;
        public int MinValue { get; } = 0;

        /// <summary>
        /// Defaults to ByteDisplay; changing it updates the unit texts through
        /// OnDisplayModeChanged, and both UpdateNumeric and TxtValueChanged read it to choose the
        /// scale.
        /// </summary>
        [System.ComponentModel.Category("ColorPicker")]
        public EDisplayMode DisplayMode
        {
            get => (EDisplayMode) GetValue(DisplayModeProperty);
            set => SetValue(DisplayModeProperty, value);
        }

       
        public enum EDisplayMode
        {
            ByteDisplay,
            PercentNoDecimal
        }


        #region DP

        [System.ComponentModel.Category("ColorPicker")]
        public System.Windows.Media.Color Color
        {
            get { return (System.Windows.Media.Color) GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public Double? NumericC
        {
            get { return (Double?) GetValue(NumericCProperty); }
            set { SetValue(NumericCProperty, value); }
        }
        public Double? NumericM
        {
            get { return (Double?)GetValue(NumericMProperty); }
            set { SetValue(NumericMProperty, value); }
        }
        public Double? NumericY
        {
            get { return (Double?)GetValue(NumericYProperty); }
            set { SetValue(NumericYProperty, value); }
        }
        public Double? NumericK
        {
            get { return (Double?)GetValue(NumericKProperty); }
            set { SetValue(NumericKProperty, value); }
        }
        public string TxtCUnit
        {
            get { return (string) GetValue(TxtCUnitProperty); }
            set { SetValue(TxtCUnitProperty, value); }
        }
        public string TxtMUnit
        {
            get { return (string) GetValue(TxtMUnitProperty); }
            set { SetValue(TxtMUnitProperty, value); }
        }

        public string TxtYUnit
        {
            get { return (string) GetValue(TxtYUnitProperty); }
            set { SetValue(TxtYUnitProperty, value); }
        }

        public string TxtKUnit
        {
            get { return (string) GetValue(TxtKUnitProperty); }
            set { SetValue(TxtKUnitProperty, value); }
        }

        private static void RegistryProperty()
        {
            // No change callback: these values are written by UpdateNumeric and by the
            // NumericUpDown bindings, and conversion back to Color starts from the parts'
            // ValueChanged event instead.
            NumericCProperty = DependencyProperty.Register("NumericC", typeof(Double?),typeof(CmykDisplay), new UIPropertyMetadata((PropertyChangedCallback) null));
            NumericMProperty = DependencyProperty.Register("NumericM", typeof(Double?), typeof(CmykDisplay), new UIPropertyMetadata((PropertyChangedCallback) null));
            NumericYProperty = DependencyProperty.Register("NumericY", typeof(Double?), typeof(CmykDisplay), new UIPropertyMetadata((PropertyChangedCallback) null));
            NumericKProperty = DependencyProperty.Register("NumericK", typeof(Double?), typeof(CmykDisplay), new UIPropertyMetadata((PropertyChangedCallback) null));

            TxtCUnitProperty = DependencyProperty.Register("TxtCUnit", typeof(string), typeof(CmykDisplay), new UIPropertyMetadata(string.Empty));
            TxtMUnitProperty = DependencyProperty.Register("TxtMUnit", typeof(string), typeof(CmykDisplay), new UIPropertyMetadata(string.Empty));
            TxtYUnitProperty = DependencyProperty.Register("TxtYUnit", typeof(string), typeof(CmykDisplay), new UIPropertyMetadata(string.Empty));
            TxtKUnitProperty = DependencyProperty.Register("TxtKUnit", typeof(string), typeof(CmykDisplay), new UIPropertyMetadata(string.Empty));

            ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Color), typeof(CmykDisplay),
                new FrameworkPropertyMetadata(System.Windows.Media.Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnColorChanged)
                );

            // The ByteDisplay default matches the empty default unit texts, so the initial state
            // needs no callback.
            DisplayModeProperty = DependencyProperty.Register("DisplayMode", typeof(EDisplayMode), typeof(CmykDisplay),new PropertyMetadata(EDisplayMode.ByteDisplay,OnDisplayModeChanged));

        }

        #endregion

        /// <summary>
        /// Rebinds every part each time a template is applied; both steps only touch parts that are
        /// present.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            NumericParseBinding();
            TxtParseBinding();
        }

        private void TxtParseBinding()
        {
            // Each TextBlock gets a binding to this control's unit property, so later changes from
            // OnDisplayModeChanged appear without touching the part again.
            if (GetTemplateChild("PART_TxtCUnit") is TextBlock txtC)
            {
                Binding txtCUnitBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("TxtCUnit")
                };

                txtC.SetBinding(TextBlock.TextProperty, txtCUnitBinding);
            }

            if (GetTemplateChild("PART_TxtMUnit") is TextBlock txtM)
            {
                Binding txtMUnitBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("TxtMUnit")
                };
                txtM.SetBinding(TextBlock.TextProperty, txtMUnitBinding);
            }           
            if (GetTemplateChild("PART_TxtYUnit") is TextBlock txtY)
            {
                Binding txtYUnitBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("TxtYUnit")
                };
                txtY.SetBinding(TextBlock.TextProperty, txtYUnitBinding);
            }            
            if (GetTemplateChild("PART_TxtKUnit") is TextBlock txtK)
            {
                Binding txtKUnitBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("TxtKUnit")
                };
                txtK.SetBinding(TextBlock.TextProperty, txtKUnitBinding);
            }
        }


        private void NumericParseBinding()
        {
            Binding numericBinding =new Binding("Value")
            {
                Source = this
            };

            // Value is bound two-way to NumericC so user edits write back into this control, while
            // Minimum and Maximum come from MinValue and MaxValue; the same pattern repeats for M,
            // Y and K below.
            if (GetTemplateChild("PART_NumericC") is MahApps.Metro.Controls.NumericUpDown numericC)
            {
                Binding numericCValueBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("NumericC"),
                    Mode = BindingMode.TwoWay,
                };

                Binding numericCMinBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("MinValue"),
                };
                Binding numeriCMaxBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("MaxValue"),
                };
                numericC.SetBinding(MahApps.Metro.Controls.NumericUpDown.MaximumProperty, numeriCMaxBinding);
                numericC.SetBinding(MahApps.Metro.Controls.NumericUpDown.MinimumProperty, numericCMinBinding);
                numericC.SetBinding(MahApps.Metro.Controls.NumericUpDown.StringFormatProperty, numericBinding);
                numericC.SetBinding(MahApps.Metro.Controls.NumericUpDown.ValueProperty, numericCValueBinding);
                // Every part shares TxtValueChanged, which reads all four Numeric properties
                // rather than the event's own value, so it does not matter which field raised it.
                numericC.ValueChanged += TxtValueChanged;
            }
            if (GetTemplateChild("PART_NumericM") is MahApps.Metro.Controls.NumericUpDown numericM)
            {
                Binding numericMValueBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("NumericM"),
                    Mode = BindingMode.TwoWay,
                };
                Binding numericMMinBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("MinValue"),
                };
                Binding numericMMaxBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("MaxValue"),
                };
                numericM.SetBinding(MahApps.Metro.Controls.NumericUpDown.MaximumProperty, numericMMaxBinding);
                numericM.SetBinding(MahApps.Metro.Controls.NumericUpDown.MinimumProperty, numericMMinBinding);
                numericM.SetBinding(MahApps.Metro.Controls.NumericUpDown.StringFormatProperty, numericBinding);
                numericM.SetBinding(MahApps.Metro.Controls.NumericUpDown.ValueProperty, numericMValueBinding);
                numericM.ValueChanged += TxtValueChanged;

            }
            if (GetTemplateChild("PART_NumericY") is MahApps.Metro.Controls.NumericUpDown numericY)
            {
                Binding numericYValueBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("NumericY"),
                    Mode = BindingMode.TwoWay,
                };
                Binding numericYMinBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("MinValue"),
                };
                Binding numericYMaxBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("MaxValue"),
                };
                numericY.SetBinding(MahApps.Metro.Controls.NumericUpDown.MaximumProperty, numericYMaxBinding);
                numericY.SetBinding(MahApps.Metro.Controls.NumericUpDown.MinimumProperty, numericYMinBinding);
                numericY.SetBinding(MahApps.Metro.Controls.NumericUpDown.StringFormatProperty, numericBinding);
                numericY.SetBinding(MahApps.Metro.Controls.NumericUpDown.ValueProperty, numericYValueBinding);
                numericY.ValueChanged += TxtValueChanged;
            }

            if (GetTemplateChild("PART_NumericK") is MahApps.Metro.Controls.NumericUpDown numericK)
            {
                Binding numericKValueBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("NumericK"),
                    Mode = BindingMode.TwoWay,
                };
                Binding numericKMinBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("MinValue"),
                };
                Binding numericKMaxBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("MaxValue"),
                };
                numericK.SetBinding(MahApps.Metro.Controls.NumericUpDown.MaximumProperty, numericKMaxBinding);
                numericK.SetBinding(MahApps.Metro.Controls.NumericUpDown.MinimumProperty, numericKMinBinding);
                numericK.SetBinding(MahApps.Metro.Controls.NumericUpDown.StringFormatProperty, numericBinding);
                numericK.SetBinding(MahApps.Metro.Controls.NumericUpDown.ValueProperty, numericKValueBinding);
                numericK.ValueChanged += TxtValueChanged;
            }
        }

        private void TxtValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            try
            {
                // Returns early while UpdateNumeric is writing and while any channel is still
                // null, for instance before the first Color change has filled the fields.
                if (!_innerEvent) return;
                if (!NumericC.HasValue) return;
                if (!NumericM.HasValue) return;
                if (!NumericY.HasValue) return;
                if (!NumericK.HasValue) return;
                // Percent mode shows each channel times 100 (see UpdateNumeric), so it is scaled
                // back to the 0..1 fractions the Cmyk model uses.
                double scale = DisplayMode == EDisplayMode.PercentNoDecimal ? 100 : 1;
                // In PercentNoDecimal mode a C field of 25 gives 25 / 100 = 0.25; in ByteDisplay
                // mode the value is used as it stands.
                _cmyk.C = NumericC.Value / scale;
                _cmyk.M = NumericM.Value / scale;
                _cmyk.Y = NumericY.Value / scale;
                _cmyk.K = NumericK.Value / scale;

                // _color is set before Color so that OnColorChanged finds the new value equal to
                // _color and does not rewrite the fields the user is typing in.
                _color = _cmyk.To<ColorSpaceColor>().Value;
                Color = _color;
            }
            catch (Exception exception)
            {
                // Any conversion error is logged with the handler name and swallowed, so it does
                // not escape the ValueChanged event.
                Log.Error(exception, "TxtValueChanged");
            }
        }

        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Media.Color newColorValue = (System.Windows.Media.Color)e.NewValue;
            CmykDisplay cmykDisplayer = (CmykDisplay)d;
            // Refreshes only when the color really changed and also differs from _color; the
            // second test filters out the echo of a color TxtValueChanged just set.
            if // ReSharper disable once PossibleUnintendedReferenceComparison
                ((System.Windows.Media.Color)e.NewValue != (System.Windows.Media.Color)e.OldValue && cmykDisplayer._color != newColorValue)
            {
                cmykDisplayer.ElementTextChanged(newColorValue);
            }
        }


        /// <summary>
        /// The numeric fields are updated first, so they already show the new color when
        /// ColorChanged listeners run.
        /// </summary>
        private void ElementTextChanged(System.Windows.Media.Color nowColor)
        {
            UpdateNumeric(nowColor);
            ColorChanged?.Invoke(this, new EventArgs<System.Windows.Media.Color>(nowColor));
        }


        private void UpdateNumeric(System.Windows.Media.Color nowColor)
        {
            _innerEvent = false;
            // Converts through the ColorSpaceColor wrapper into Cmyk, the reverse of the path
            // taken in TxtValueChanged.
            garriTra.Models.ColorSpaces.Cmyk byteRgb = new ColorSpaceColor(nowColor).To<garriTra.Models.ColorSpaces.Cmyk>();
            double c = byteRgb.C;
            double m = byteRgb.M;
            double y = byteRgb.Y;
            double k = byteRgb.K;
            // A DisplayMode outside the two enum values leaves the fields unchanged.
            switch (DisplayMode)
            {
                case EDisplayMode.ByteDisplay:
                {
                    NumericC = c;
                    NumericM = m;
                    NumericY = y;
                    NumericK = k;
                    break;
                }
                case EDisplayMode.PercentNoDecimal:
                {                   
                    NumericC = c.AsPercent();
                    NumericM = m.AsPercent();
                    NumericY = y.AsPercent();
                    NumericK = k.AsPercent();
                    break;
                }
            }
            // Re-enabled only after all four writes, so TxtValueChanged resumes with a consistent
            // set of channels.
            _innerEvent = true;
        }
        private static void OnDisplayModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callback required by the property metadata; it forwards the new mode to the
            // instance method.
            CmykDisplay cmykDisplayer = (CmykDisplay)d;
            EDisplayMode mode = (EDisplayMode)e.NewValue;
            cmykDisplayer.OnDisplayModeChanged(mode);
        }

        private void OnDisplayModeChanged(EDisplayMode mode)
        {
            // Assigning the value the property already holds raises no second change notification,
            // so this does not recurse.
            DisplayMode = mode;
            switch (mode)
            {
                // Only the unit texts change here; the numbers shown keep their current scale
                // until UpdateNumeric runs on the next Color change.
                case EDisplayMode.ByteDisplay:
                {
                    TxtCUnit = "";
                    TxtMUnit = "";
                    TxtYUnit = "";
                    TxtKUnit = "";
                    break;
                }
                case EDisplayMode.PercentNoDecimal:
                {
                    TxtCUnit = "%";
                    TxtMUnit = "%";
                    TxtYUnit = "%";
                    TxtKUnit = "%";
                    break;
                }
            }
        }
    }
}
