/*
 * Defines serializable, change-notifying diagram properties: a base that carries only a group
 * name, a generic layer that adds a Value, and concrete kinds for numbers, colors, icons, booleans
 * and strings. Every Value change goes through SetProperty, so bound views refresh. Json.NET
 * builds the types through their JsonConstructor-marked constructors and matches JSON fields to
 * parameter names. DataContract and DataMember mark what a data-contract serializer reads and
 * writes.
 */
using System.Runtime.Serialization;
using garriTra.Plugins.SmartDiagram.Shared;
using Newtonsoft.Json;
using MvvmCross.ViewModels;


namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    [DataContract]
    public class Property : MvxNotifyPropertyChanged, IProperty
    {
        private readonly string group;


        /// <summary>
        /// Group is fixed here and has no setter, so this constructor is the only place it is set.
        /// </summary>
        public Property(string group)
        {
            this.group = group;
        }

        [DataMember]
        public string Group
        {
            get { return this.group; }
        }

    }

    [DataContract]
    public class Property<T> : Property, IProperty<T>
    {
        private T value;


        /// <summary>
        /// Protected, so only derived kinds create instances; Value is set through its property,
        /// which notifies while there are no subscribers yet.
        /// </summary>
        [JsonConstructor]
        protected Property(string group, T value) : base(group)
        {
            this.Value = value;
        }

        [DataMember]
        public T Value
        {
            get { return this.value; }
            set { this.SetProperty(ref this.value, value); }
        }
    }

    [DataContract]
    public class ValueProperty : Property<double>, IValueProperty
    {
        private double minimumValue;
        private double maximumValue;
        private int decimalDigits;
        private bool isPercentValue;
        /// <summary>
        /// Constant 1.0, exposed read-only through ValueInternal; no code here changes it.
        /// </summary>
        private readonly double valueInternal = 1.0;
        /// <summary>
        /// Composite format that shows two decimal places, whatever DecimalDigits holds.
        /// </summary>
        private readonly string valueStringFormat = "{0:0.00}";


        [JsonConstructor]
        public ValueProperty(
            string group,
            double value,
            double minimumValue,
            double maximumValue,
            bool isPercentValue,
            int decimalDigits
        ) : base(group, value)
        {
            this.isPercentValue = isPercentValue;
            this.minimumValue = minimumValue;
            this.maximumValue = maximumValue;
            this.decimalDigits = decimalDigits;
        }

        [DataMember]
        public double MinimumValue
        {
            get { return this.minimumValue; }
            set { this.SetProperty(ref this.minimumValue, value); }
        }

        [DataMember]
        public double MaximumValue
        {
            get { return this.maximumValue; }
            set { this.SetProperty(ref this.maximumValue, value); }
        }

        public double ValueInternal
        {
            get { return this.valueInternal; }
        }

        public string ValueStringFormat
        {
            get { return this.valueStringFormat; }
        }


        [DataMember]
        public int DecimalDigits
        {
            get { return this.decimalDigits; }
            set { this.SetProperty(ref this.decimalDigits, value); }
        }

        [DataMember]
        public bool IsPercentValue
        {
            get { return this.isPercentValue; }
            set { this.SetProperty(ref this.isPercentValue, value); }
        }


        /// <summary>
        /// Returns Value's position within the range as a fraction. The upper end is capped at 1,
        /// but values below the minimum give negatives. Abs keeps the divisor positive when the
        /// bounds are reversed, so min 20, max 10, value 15 gives (15 - 20) / 10 = -0.5.
        /// </summary>
        public double PercentValue()
        {
            double current = this.Value;
            // The minimum is shifted to zero, so min 10, max 20, value 15 gives 5/10 = 0.5.
            if (this.minimumValue != 0d)
            {
                current -= this.MinimumValue;
            }
            double percent = current / System.Math.Abs(this.MaximumValue - this.MinimumValue);
            if (percent > 1d)
            {
                percent = 1d;
            }
            return percent;
        }

    }

    [DataContract]
    public class ColorProperty : Property<garriTra.Models.OfficeColor.OfficeColor>, IColorProperty
    {

        [JsonConstructor]
        public ColorProperty(string group, garriTra.Models.OfficeColor.OfficeColor value) : base(group, value)
        {
        }

    }

    [DataContract]
    public class IconProperty : Property<object>, IIconProperty
    {

        [JsonConstructor]
        public IconProperty(string group, object value) : base(group, value)
        {
        }


        private MvvmCross.Commands.IMvxCommand selectIconsCommand;
        public MvvmCross.Commands.IMvxCommand SelectIconsCommand
        {
            // Created on first read and then reused. When run, it raises PropertyChanged for
            // Value, resolves the navigation service from the IoC container, and navigates by a
            // URI naming LibrariesViewModel with the Icon content kind as its type query. The
            // final false blocks a second run while one is still in progress.
            get => selectIconsCommand ?? (selectIconsCommand = new MvvmCross.Commands.MvxAsyncCommand(async () =>
            {
                await RaisePropertyChanged(nameof(Value));
                await MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate($"lornerix://LibrariesViewModel/?type={garriTra.Models.Session.Content.ContentKind.Icon}");
            }, null, false));
        }

    }

    [DataContract]
    public class BooleanProperty : Property<bool>, IBooleanProperty
    {

        [JsonConstructor]
        public BooleanProperty(string group, bool value) : base(group, value)
        {
        }

    }

    [DataContract]
    public class StringProperty : Property<string>, IStringProperty
    {

        [JsonConstructor]
        public StringProperty(string group, string value) : base(group, value)
        {
        }

    }
}
