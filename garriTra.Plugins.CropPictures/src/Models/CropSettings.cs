/*
 * Holds the crop width and height in one unit, along with the limits and step the UI binds to, and
 * raises change notifications through MvxViewModel's SetProperty. Setting Unit also resets both
 * maximums to a bound for that unit. SetPrivateProperty lets presets push computed sizes straight
 * into the backing fields.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.CropPictures.Models
{
    [DataContract]
    public class CropSettings : MvxViewModel
    {
        [JsonConstructor]
        public CropSettings(Unit unit, double? cropWidth = null, double? cropHeight = null)
        {
            // A missing width or height falls back to 30 by 50. Unit is assigned last, and its
            // setter fills in the maximums.
            CropWidth = cropWidth ?? 30;
            CropHeight = cropHeight ?? 50;
            Unit = unit;
        }

        /// <summary>
        /// One decimal place, which matches the 0.1 step in SizeInterval.
        /// </summary>
        public string SizeStringFormat => "{0:0.0}";

        public double SizeInterval => 0.1d;

        public double MinimumCropWidth => 1d;
        public double MinimumCropHeight => 1d;

        private double _maximumCropWidth;
        public double MaximumCropWidth
        {
            get { return _maximumCropWidth; }
            set { SetProperty(ref _maximumCropWidth, value); }
        }

        private double _maximumCropHeight;
        public double MaximumCropHeight
        {
            get { return _maximumCropHeight; }
            set { SetProperty(ref _maximumCropHeight, value); }
        }

        private Unit _unit;
        [DataMember]
        public Unit Unit
        {
            get { return _unit; }
            set
            {
                SetProperty(ref _unit, value);
                // The switch runs on every assignment, even when the unit has not changed. A unit
                // with no case leaves the maximums as they were, which is 0 on a new instance.
                switch (value)
                {
                    case Unit.Millimeter:
                        MaximumCropWidth = MaximumCropHeight = 1000d;
                        break;
                    case Unit.Point:
                        MaximumCropWidth = MaximumCropHeight = 2000d;
                        break;
                    case Unit.SlidePercent:
                        MaximumCropWidth = MaximumCropHeight = 500d;
                        break;
                    default:
                        break;
                }
            }
        }

        private double _cropWidth;
        [DataMember]
        public double CropWidth
        {
            get { return _cropWidth; }
            set { SetProperty(ref _cropWidth, value); }
        }

        private double _cropHeight;
        [DataMember]
        public double CropHeight
        {
            get { return _cropHeight; }
            set { SetProperty(ref _cropHeight, value); }
        }


        /// <summary>
        /// Writes the fields directly and skips SetProperty's equality check, so each non-null
        /// argument raises a notification even when its value is unchanged. A null argument leaves
        /// that side alone.
        /// </summary>
        public void SetPrivateProperty(double? width, double? height)
        {
            if (width != null)
            {
                _cropWidth = width.Value;
                RaisePropertyChanged(nameof(CropWidth));
            }

            if (height != null)
            {
                _cropHeight = height.Value;
                RaisePropertyChanged(nameof(CropHeight));
            }
        }
    }
}
