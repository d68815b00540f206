/*
 * Base for selection criteria that each read one value of type T from a PowerPoint shape.
 * InitializeShape stores the reference shape's value in CurrentValue, and IsNeedToSelect is then
 * asked about each candidate. IsChecked and ToleranceValue raise change notifications for binding
 * and are the only members marked for serialization.
 */
using garriTra.Helpers.ComHelper;
using MvvmCross.ViewModels;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.Serialization;

namespace garriTra.Plugins.SmartSelect.Models
{
    [DataContract]
    public abstract class SmartShape<T> : MvxViewModel, ISmartShape
    {
        private bool isChecked;
        private double toleranceValue;

        /// <summary>
        /// The defaults give a tolerance slider from 0 to 100 in steps of 0.1, starting at 10 and
        /// shown with one decimal, so 10 displays as "10.0". The internal setters let subclasses in
        /// this assembly change these defaults.
        /// </summary>
        public SmartShape()
        {
            ToleranceMinimumValue = 0;
            ToleranceMaximumValue = 100;
            ToleranceValue = 10;
            ToleranceStringFormat = "{0:0.0}";
            ToleranceInterval = 0.1;
        }

        public T CurrentValue { get; set; }

        public bool HasSlider { get; internal set; }

        public string ToolTip { get; internal set; }

        [DataMember]
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }

        public double ToleranceMinimumValue { get; internal set; }

        public double ToleranceMaximumValue { get; internal set; }

        [DataMember]
        public double ToleranceValue
        {
            get { return toleranceValue; }
            set { SetProperty(ref toleranceValue, value); }
        }

        public string ToleranceStringFormat { get; internal set; }

        public double ToleranceInterval { get; internal set; }

        public abstract SmartShapeStyle SmartShapeStyle { get;  }


        public void InitializeShape(Shape shape)
        {
            CurrentValue = GetValue(shape);
        }

        public abstract bool IsNeedToSelect(Shape shape);

        public abstract T GetValue(Shape shape);
    }
}
