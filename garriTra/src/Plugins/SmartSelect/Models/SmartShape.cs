/*
 * Models per-criterion rules for deciding whether a PowerPoint shape matches a reference shape.
 * InitializeShape reads the reference shape's value through GetValue into CurrentValue.
 * IsNeedToSelect then reads each candidate's value and compares it with CurrentValue. An unchecked
 * criterion accepts every shape, so only checked criteria narrow a selection. Double criteria
 * match within ToleranceValue, enum criteria match only on equality, and in both a missing value
 * matches only another missing value.
 */
using System;
using MvvmCross.ViewModels;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using garriTra.Plugins.SmartSelect.Properties;

namespace garriTra.Plugins.SmartSelect.Models
{
    /// <summary>
    /// Under DataContract serialization only IsChecked and ToleranceValue are written, so
    /// CurrentValue and the slider settings are not kept.
    /// </summary>
    [DataContract]
    public abstract class SmartShape<T>: MvxNotifyPropertyChanged, ISmartShape
    {
        public abstract SmartShapeStyle SmartShapeStyle { get; }

        #region properties with PropertyChanged

        /// <summary>
        /// Set directly by its property without raising PropertyChanged, unlike isChecked and
        /// toleranceValue.
        /// </summary>
        T currentValue;

        bool isChecked = false;
        double toleranceValue;

        #endregion

        #region properties

        bool hasSlider;
        string toolTipKey;
        double toleranceMinimumValue;
        double toleranceMaximumValue;
        string toleranceStringFormat;
        double toleranceInterval;

        #endregion

        #region ctors

        /// <summary>
        /// Sets the defaults for every subclass: a slider range of 0 to 100 starting at 10, a step
        /// of 0.1, and the "n0" format, which shows the tolerance with no decimal places.
        /// </summary>
        public SmartShape()
        {
            ToleranceMinimumValue = 0;
            ToleranceMaximumValue = 100;

            ToleranceValue = 10;
            ToleranceStringFormat = "n0";
            ToleranceInterval = 0.1;
        }

        #endregion

        #region public methods

        public abstract bool IsNeedToSelect(PowerPoint.Shape shape);
        public abstract T GetValue(PowerPoint.Shape shape);

        /// <summary>
        /// Call this before IsNeedToSelect. Until then CurrentValue is default(T), which is null
        /// for both nullable subclasses, so only shapes whose GetValue is null would match.
        /// </summary>
        public void InitializeShape(PowerPoint.Shape shape)
        {
            this.CurrentValue = GetValue(shape);
        }

        #endregion

        #region properties

        public T CurrentValue
        {
            get
            {
                return currentValue;
            }

            set
            {
                this.currentValue = value;
            }
        }

        public bool HasSlider
        {
            get
            {
                return hasSlider;
            }

            internal set
            {
                hasSlider = value;
            }
        }

        public string ToolTipKey
        {
            get
            {
                return toolTipKey;
            }
            internal set
            {
                toolTipKey = value;
            }
        }

        [DataMember]
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                this.SetProperty(ref this.isChecked, value);
            }
        }

        public double ToleranceMinimumValue
        {
            get
            {
                return toleranceMinimumValue;
            }

            internal set
            {
                toleranceMinimumValue = value;
            }
        }

        public double ToleranceMaximumValue
        {
            get
            {
                return toleranceMaximumValue;
            }

            internal set
            {
                toleranceMaximumValue = value;
            }
        }

        [DataMember]
        public double ToleranceValue
        {
            get
            {
                return toleranceValue;
            }

            set
            {
                this.SetProperty(ref this.toleranceValue, value);
            }
        }

        public string ToleranceStringFormat
        {
            get
            {
                return toleranceStringFormat;
            }

            internal set
            {
                toleranceStringFormat = value;
            }
        }

        public double ToleranceInterval
        {
            get
            {
                return toleranceInterval;
            }

            internal set
            {
                toleranceInterval = value;
            }
        }

        #endregion
    }

    public abstract class SmartShapeWithDoubleValue : SmartShape<double?>
    {
        internal SmartShapeWithDoubleValue()
        {
            HasSlider = true;
        }

        /// <summary>
        /// Matches within the tolerance, inclusive at the edge. For example, with CurrentValue 12
        /// and ToleranceValue 10, a candidate of 22 gives 10 &lt;= 10 and is selected, while 22.5
        /// is not.
        /// </summary>
        public override bool IsNeedToSelect(PowerPoint.Shape shape)
        {
            if (!this.IsChecked)
            {
                return true;
            }
            else
            {
                var v = this.GetValue(shape);
                // The comparison runs only when both values exist; otherwise the shape matches
                // only if both are null.
                return
                    v.HasValue && this.CurrentValue.HasValue
                    ? Math.Abs(v.Value - this.CurrentValue.Value) <= this.ToleranceValue
                    : (!v.HasValue && !this.CurrentValue.HasValue);
            }
        }
    }

    public abstract class SmartShapeWithEnumValue : SmartShape<int?>
    {
        internal SmartShapeWithEnumValue()
        {
            HasSlider = false;
        }

        /// <summary>
        /// Uses exact equality of the integer codes, so ToleranceValue has no effect here, which
        /// fits HasSlider being false.
        /// </summary>
        public override bool IsNeedToSelect(PowerPoint.Shape shape)
        {
            if (!this.IsChecked)
            {
                return true;
            }
            else
            {
                var v = this.GetValue(shape);
                return
                    v.HasValue && this.CurrentValue.HasValue
                    ? this.CurrentValue.Value == v.Value
                    : (!v.HasValue && !this.CurrentValue.HasValue);
            }
        }
    }

    public class SmartShapeWithAutoShapeType : SmartShapeWithEnumValue
    {
        public SmartShapeWithAutoShapeType()
        {
            ToolTipKey = ResourcesKeys.SmartShapeStyle_AutoShapeType_ToolTip;
        }

        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.AutoShapeType;

        public override int? GetValue(PowerPoint.Shape shape)
        {
            // Shapes that are not auto shapes have no auto shape type and report null. With a
            // non-auto-shape reference, only other non-auto shapes then match.
            if (shape.Type is Office.MsoShapeType.msoAutoShape == false)
            {
                return null;
            }
            // The enum is stored as its integer code so it fits the int? comparison in
            // SmartShapeWithEnumValue.
            return (int)shape.AutoShapeType;
        }
    }
}
