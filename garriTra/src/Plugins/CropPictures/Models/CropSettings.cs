/*
 * Holds the crop width, height and unit for the picture-cropping plugin and notifies bound views
 * of changes through MvvmCross. Only Unit, CropWidth and CropHeight are marked as data members.
 * Setting Unit also resets both maximum bounds. Format, step and minimum values are fixed at
 * construction. SetPrivateProperty offers a second write path that bypasses SetProperty.
 */
using System.Runtime.Serialization;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Plugins.CropPictures.Models
{
    [DataContract]
    public class CropSettings : MvxNotifyPropertyChanged
    {
        public string SizeStringFormat { get; }
        public double SizeInterval { get; }
        public double MinimumCropWidth { get; }
        public double MinimumCropHeight { get; }

        #region Dependency Properties

        private double _maximumCropWidth;

        public double MaximumCropWidth
        {
            get => _maximumCropWidth;
            set => SetProperty(ref _maximumCropWidth, value);
        }

        private double _maximumCropHeight;

        public double MaximumCropHeight
        {
            get => _maximumCropHeight;
            set => SetProperty(ref _maximumCropHeight, value);
        }

        private Unit _unit;

        [DataMember]
        public Unit Unit
        {
            get => _unit;
            set
            {
                // The unit is stored before the switch runs, so both maxima are reassigned on
                // every set, even when the unit is unchanged. A value not listed in the switch
                // leaves the maxima as they were.
                SetProperty(ref _unit, value);

                switch (value)
                {
                    case Unit.Point:
                        // For example, switching to Millimeter makes both maxima 1000. The current
                        // CropWidth and CropHeight are not clamped to the new limit here.
                        MaximumCropWidth = MaximumCropHeight = 2000;
                        break;
                    case Unit.Millimeter:
                        MaximumCropWidth = MaximumCropHeight = 1000;
                        break;
                    case Unit.SlidePercent:
                        MaximumCropWidth = MaximumCropHeight = 500;
                        break;
                }
            }
        }

        private double _cropWidth;

        [DataMember]
        public double CropWidth
        {
            get => _cropWidth;
            set => SetProperty(ref _cropWidth, value);
        }

        private double _cropHeight;

        [DataMember]
        public double CropHeight
        {
            get => _cropHeight;
            set => SetProperty(ref _cropHeight, value);
        }

        #endregion Dependency Properties


        /// <summary>
        /// Writes the backing fields directly and raises a notification for each non-null argument,
        /// even when the value is unchanged. A null argument leaves that dimension untouched.
        /// </summary>
        public void SetPrivateProperty(double? width, double? height)
        {
            if (width.HasValue)
            {
                _cropWidth = width.Value;
                RaisePropertyChanged(nameof(CropWidth));
            }

            if (height.HasValue)
            {
                _cropHeight = height.Value;
                RaisePropertyChanged(nameof(CropHeight));
            }
        }



        [JsonConstructor]
        public CropSettings(Unit? unit = default, double? cropWidth = default, double? cropHeight = default)
        {
            SizeStringFormat = "F2";
            SizeInterval = 0.1;
            MinimumCropWidth = 1;
            MinimumCropHeight = 1;

            // Unit is assigned before the sizes, so the maxima are already set when CropWidth and
            // CropHeight receive their values.
            Unit = unit ?? Unit.Point;
            CropWidth = cropWidth ?? 30;
            CropHeight = cropHeight ?? 50;
        }
    }
}
