/*
 * A WPF templated control that shows a color as three Lab values (L, a, b) in numeric boxes and
 * uses radio buttons to pick one of three component objects as NormalComponent. When the template
 * is applied, named parts are looked up and bound to the control's own dependency properties, and
 * any part that is missing is skipped. Setting Color converts it to Lab and fills NumericL/A/B
 * while _doUpdate keeps the boxes' ValueChanged handler from writing back. Editing a box rebuilds
 * Color from all three values. A checked radio assigns its component to NormalComponent, and a
 * NormalComponent change sets the matching radio flag by the component's Name.
 */
using System;
using System.ComponentModel;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using MahApps.Metro.Controls;
using garriTra.Models;
using garriTra.Models.ColorSpaces;
using garriTra.Logger;

namespace garriTra.Controls.Controls.ColorPicker.Lab
{
    /// <summary>
    /// Every part is optional: each lookup uses an `is` pattern, so an absent or wrongly typed part
    /// gets no bindings or handlers.
    /// </summary>
    [TemplatePart(Name = "PART_RadB", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_NumericL", Type = typeof(NumericUpDown))]
    [TemplatePart(Name = "PART_NumericB", Type = typeof(NumericUpDown))]
    [TemplatePart(Name = "PART_NumericA", Type = typeof(NumericUpDown))]
    [TemplatePart(Name = "PART_RadL", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_RadA", Type = typeof(RadioButton))]
    public class LabDisplay : Control
    {
        /// <summary>
        /// These fields are assigned once, in InitProperties, which the static constructor calls.
        /// </summary>
        public static DependencyProperty RadLIsCheckedProperty;
        public static DependencyProperty RadAIsCheckedProperty;
        public static DependencyProperty RadBIsCheckedProperty;
        public static DependencyProperty NumericLProperty;
        public static DependencyProperty NumericAProperty;
        public static DependencyProperty NumericBProperty;
        public static DependencyProperty ColorProperty;
        public static DependencyProperty NormalComponentProperty;

        /// <summary>
        /// Each instance is created once per control, so a given radio always assigns the same
        /// object to NormalComponent.
        /// </summary>
        private readonly AComponent _normalComponentA;
        private readonly LComponent _normalComponentL;
        private readonly BComponent _normalComponentB;

        /// <summary>
        /// While false, ChangeColorByNumericBox returns at once; LabColorChanged clears it during
        /// its three writes so those writes are not read back as user edits.
        /// </summary>
        private bool _doUpdate;

        static LabDisplay()
        {
            // Makes the control look up its default style keyed by LabDisplay instead of by
            // Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LabDisplay),
                new FrameworkPropertyMetadata(typeof(LabDisplay)));

            InitProperties();
        }

        public LabDisplay()
        {
            _doUpdate = true;
            _normalComponentL = new LComponent();
            _normalComponentA = new AComponent();
            _normalComponentB = new BComponent();
        }

        /// <summary>
        /// "F0" is fixed-point with no decimals, so every box shows whole numbers; a value of 53.7
        /// displays as "54".
        /// </summary>
        public string StringFormat
        {
            get { return "F0"; }
        }

        /// <summary>
        /// These limits are bound to the boxes' Maximum and Minimum: L spans 0 to 100, and a and b
        /// each span -128 to 127.
        /// </summary>
        public int LMaxValue
        {
            get { return 100; }
        }

        public int LMinValue
        {
            get { return 0; }
        }

        public int AMaxValue
        {
            get { return 127; }
        }

        public int AMinValue
        {
            get { return -128; }
        }

        public int BMaxValue
        {
            get { return 127; }
        }

        public int BMinValue
        {
            get { return -128; }
        }

        public bool RadLIsChecked
        {
            get { return (bool)GetValue(RadLIsCheckedProperty); }
            set { SetValue(RadLIsCheckedProperty, value); }
        }

        public bool RadAIsChecked
        {
            get { return (bool)GetValue(RadAIsCheckedProperty); }
            set { SetValue(RadAIsCheckedProperty, value); }
        }

        public bool RadBIsChecked
        {
            get { return (bool)GetValue(RadBIsCheckedProperty); }
            set { SetValue(RadBIsCheckedProperty, value); }
        }

        /// <summary>
        /// The default is null, and WPF raises no change callback for Color's default value. These
        /// values therefore stay null until Color is first changed, and until then box edits
        /// produce no color.
        /// </summary>
        public double? NumericL
        {
            get { return (double?)GetValue(NumericLProperty); }
            set { SetValue(NumericLProperty, value); }
        }

        public double? NumericA
        {
            get { return (double?)GetValue(NumericAProperty); }
            set { SetValue(NumericAProperty, value); }
        }

        public double? NumericB
        {
            get { return (double?)GetValue(NumericBProperty); }
            set { SetValue(NumericBProperty, value); }
        }

        /// <summary>
        /// Runs again whenever a new template is applied; bindings and handlers are then attached
        /// to that template's parts.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            InitRadios();

            InitNumeric();
        }

        private void InitNumeric()
        {
            // One Binding instance is shared by all three boxes for their StringFormat.
            var formatBinding = new Binding { Source = this, Path = new PropertyPath("StringFormat") };

            if (GetTemplateChild("PART_NumericL") is NumericUpDown numL)
            {
                // TwoWay so a value typed in the box is written back into NumericL, which
                // ChangeColorByNumericBox reads.
                var numLValueBinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath("NumericL"),
                    Mode = BindingMode.TwoWay
                };

                var numLMaxBinding = new Binding { Source = this, Path = new PropertyPath("LMaxValue") };

                var numLMinBinding = new Binding { Source = this, Path = new PropertyPath("LMinValue") };

                numL.SetBinding(NumericUpDown.MaximumProperty, numLMaxBinding);
                numL.SetBinding(NumericUpDown.MinimumProperty, numLMinBinding);
                numL.SetBinding(NumericUpDown.ValueProperty, numLValueBinding);
                numL.SetBinding(NumericUpDown.StringFormatProperty, formatBinding);

                // The handler also fires when LabColorChanged sets NumericL through the binding;
                // the _doUpdate guard covers that case.
                numL.ValueChanged += ChangeColorByNumericBox;
            }

            if (GetTemplateChild("PART_NumericA") is NumericUpDown numA)
            {
                var numAValueBinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath("NumericA"),
                    Mode = BindingMode.TwoWay
                };

                var numAMaxBinding = new Binding { Source = this, Path = new PropertyPath("AMaxValue") };

                var numAMinBinding = new Binding { Source = this, Path = new PropertyPath("AMinValue") };

                numA.SetBinding(NumericUpDown.MaximumProperty, numAMaxBinding);
                numA.SetBinding(NumericUpDown.MinimumProperty, numAMinBinding);
                numA.SetBinding(NumericUpDown.ValueProperty, numAValueBinding);
                numA.SetBinding(NumericUpDown.StringFormatProperty, formatBinding);

                numA.ValueChanged += ChangeColorByNumericBox;
            }

            if (GetTemplateChild("PART_NumericB") is NumericUpDown numB)
            {
                var numBValueBinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath("NumericB"),
                    Mode = BindingMode.TwoWay
                };

                var numBMaxBinding = new Binding { Source = this, Path = new PropertyPath("BMaxValue") };

                var numBMinBinding = new Binding { Source = this, Path = new PropertyPath("BMinValue") };

                numB.SetBinding(NumericUpDown.MaximumProperty, numBMaxBinding);
                numB.SetBinding(NumericUpDown.MinimumProperty, numBMinBinding);
                numB.SetBinding(NumericUpDown.ValueProperty, numBValueBinding);
                numB.SetBinding(NumericUpDown.StringFormatProperty, formatBinding);

                numB.ValueChanged += ChangeColorByNumericBox;
            }
        }

        private void InitRadios()
        {
            // Each radio's IsChecked is bound TwoWay to its flag, so NormalComponentChanged can
            // check it from code and a user click updates the flag.
            if (GetTemplateChild("PART_RadL") is RadioButton radL)
            {
                var radLBinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath("RadLIsChecked"),
                    Mode = BindingMode.TwoWay
                };

                radL.SetBinding(ToggleButton.IsCheckedProperty, radLBinding);

                // A check pushes the matching component into NormalComponent, whose callback then
                // sets the same flag again.
                radL.Checked += radL_Checked;
            }

            if (GetTemplateChild("PART_RadA") is RadioButton radA)
            {
                var radABinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath("RadAIsChecked"),
                    Mode = BindingMode.TwoWay
                };
                radA.SetBinding(ToggleButton.IsCheckedProperty, radABinding);

                radA.Checked += radA_Checked;
            }

            if (GetTemplateChild("PART_RadB") is RadioButton radB)
            {
                var radBBinding = new Binding
                {
                    Source = this,
                    Path = new PropertyPath("RadBIsChecked"),
                    Mode = BindingMode.TwoWay
                };

                radB.SetBinding(ToggleButton.IsCheckedProperty, radBBinding);

                radB.Checked += radB_Checked;
            }
        }

        /// <summary>
        /// Ignores sender and e and rebuilds the color from the three stored properties, so the
        /// same handler serves all three boxes.
        /// </summary>
        private void ChangeColorByNumericBox(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            if (_doUpdate == false)
                return;

            try
            {
                // If any of the three values is null, Color is left unchanged.
                if (NumericL.HasValue == false)
                    return;
                if (NumericA.HasValue == false)
                    return;
                if (NumericB.HasValue == false)
                    return;

                // The three values become a Lab and are converted to a Color. Assigning it raises
                // ColorChangedCallback only if the color differs, and that callback then writes
                // NumericL/A/B again under the guard.
                Color = new garriTra.Models.ColorSpaces.Lab
                    {
                        L = NumericL.Value,
                        A = NumericA.Value,
                        B = NumericB.Value
                    }
                    .To<ColorSpaceColor>().Value;
            }
            catch (Exception ex)
            {
                // Conversion or assignment failures are logged with an empty message and do not
                // reach the box.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Raised from LabColorChanged after the numeric values are refreshed, carrying the new
        /// color.
        /// </summary>
        public event EventHandler<garriTra.Models.Event.EventArgs<Color>> ColorChanged;

        private static void InitProperties()
        {
            // The three radio flags default to false, so no radio starts checked.
            RadLIsCheckedProperty = DependencyProperty.Register("RadLIsChecked", typeof(bool), typeof(LabDisplay),
                new UIPropertyMetadata(false));

            RadAIsCheckedProperty = DependencyProperty.Register("RadAIsChecked", typeof(bool), typeof(LabDisplay),
                new UIPropertyMetadata(false));

            RadBIsCheckedProperty = DependencyProperty.Register("RadBIsChecked", typeof(bool), typeof(LabDisplay),
                new UIPropertyMetadata(false));

            NumericLProperty = DependencyProperty.Register("NumericL",
                typeof(double?), typeof(LabDisplay),
                new UIPropertyMetadata(null));

            NumericAProperty = DependencyProperty.Register("NumericA",
                typeof(double?), typeof(LabDisplay),
                new UIPropertyMetadata(null));

            NumericBProperty = DependencyProperty.Register("NumericB",
                typeof(double?), typeof(LabDisplay),
                new UIPropertyMetadata(null));

            // Color binds TwoWay by default and starts as black; every change goes through
            // ColorChangedCallback.
            ColorProperty = DependencyProperty.Register("Color",
                typeof(Color), typeof(LabDisplay),
                new FrameworkPropertyMetadata(Colors.Black,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ColorChangedCallback));

            // NormalComponent starts null and binds TwoWay by default, so a radio click can reach
            // a bound source.
            NormalComponentProperty = DependencyProperty.Register("NormalComponent",
                typeof(NormalComponent), typeof(LabDisplay),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    NormalComponentChangedCallback));
        }

        [Category("ColorPicker")]
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        private static void ColorChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var color = (Color)e.NewValue;
            var lab = (LabDisplay)d;

            // Forwards to the instance so the Lab update and the event happen with access to
            // instance state.
            lab.LabColorChanged(color);
        }

        private void LabColorChanged(Color color)
        {
            // Without the guard, writing NumericL alone would fire ValueChanged and build a color
            // from the new L with the old a and b, before the other two are written.
            _doUpdate = false;
            var lab = new ColorSpaceColor(color).To<garriTra.Models.ColorSpaces.Lab>();
            NumericL = lab.L;
            NumericA = lab.A;
            NumericB = lab.B;
            // Re-enabled before the event so handlers that set NumericL/A/B see normal behavior.
            _doUpdate = true;
            ColorChanged?.Invoke(this, new garriTra.Models.Event.EventArgs<Color>(color));
        }

        [Category("ColorPicker")]
        public NormalComponent NormalComponent
        {
            get { return (NormalComponent)GetValue(NormalComponentProperty); }
            set { SetValue(NormalComponentProperty, value); }
        }

        private static void NormalComponentChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Exceptions from the cast or from NormalComponentChanged are logged under the
            // callback's name rather than thrown out of the property system.
            try
            {
                var normalComponent = (NormalComponent)e.NewValue;
                var lab = (LabDisplay)d;
                lab.NormalComponentChanged(normalComponent);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "NormalComponentChangedCallback");
            }
        }

        private void NormalComponentChanged(NormalComponent normalComponent)
        {
            // The first matching Name sets only its own flag and returns; the other flags are not
            // touched here.
            if (normalComponent.Name == "Lightness")
            {
                RadLIsChecked = true;
                return;
            }

            if (normalComponent.Name == "Alpha")
            {
                RadAIsChecked = true;
                return;
            }

            if (normalComponent.Name == "Temperature")
            {
                RadBIsChecked = true;
                return;
            }

            // Any Name that matches none of the three strings clears all three flags.
            RadLIsChecked = false;
            RadAIsChecked = false;
            RadBIsChecked = false;
        }

        /// <summary>
        /// Assigning the instance that is already set raises no callback, so re-checking the same
        /// radio has no further effect.
        /// </summary>
        private void radL_Checked(object sender, RoutedEventArgs e)
        {
            NormalComponent = _normalComponentL;
        }

        private void radA_Checked(object sender, RoutedEventArgs e)
        {
            NormalComponent = _normalComponentA;
        }

        private void radB_Checked(object sender, RoutedEventArgs e)
        {
            NormalComponent = _normalComponentB;
        }
    }
}
