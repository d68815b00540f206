/*
 * Holds one theme color slot in three synchronized forms, a WPF SolidColorBrush, an Rgb value and
 * an integer, together with the MsoThemeColorSchemeIndex it belongs to. Setting any of the three
 * forms through its property stores the value with MvvmLight's Set. Only when the value actually
 * changed, it recomputes the other two straight into their fields and raises their change
 * notifications, so no setter re-enters another. Each constructor takes one form and an index and
 * fills in the rest the same way.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using DocumentFormat.OpenXml.Drawing;
using GalaSoft.MvvmLight;
using Microsoft.Office.Core;
using garriTra.Helpers.ColorHelper;

namespace garriTra.Plugins.ColorLibrary.Models.ColorScheme
{
    [DataContract]
    public class ColorModel : ViewModelBase
    {
        private SolidColorBrush _brush;
        private MsoThemeColorSchemeIndex _index;
        private Rgb _rgbColor;
        private int _rgbLong;

        public ColorModel()
        {
        }

        /// <summary>
        /// The index goes straight into the field, so constructing a model raises no Index change.
        /// </summary>
        public ColorModel(int rgbLong, MsoThemeColorSchemeIndex index)
        {
            _index = index;
            RgbLong = rgbLong;
            // The explicit update is what fills the brush and Rgb when rgbLong is 0. In that case
            // the field already holds 0, Set returns false, and the setter above does not update
            // anything.
            UpdateFromRgbLong(rgbLong);
        }

        public ColorModel(SolidColorBrush brush, MsoThemeColorSchemeIndex index)
        {
            _index = index;
            Brush = brush;
            UpdateFromBrush(brush);
        }

        public ColorModel(Rgb rgb, MsoThemeColorSchemeIndex index)
        {
            _index = index;
            RgbColor = rgb;
            UpdateFromRgb(rgb);
        }

        [DataMember]
        public MsoThemeColorSchemeIndex Index
        {
            get
            {
                return _index;
            }

            set
            {
                this.Set(() => Index, ref _index, value);
            }
        }

        [DataMember]
        public SolidColorBrush Brush
        {
            get
            {
                return _brush;
            }

            set
            {
                // Set returns true only for a different value, so assigning the same brush again
                // recomputes nothing.
                if (this.Set(() => Brush, ref _brush, value))
                {
                    UpdateFromBrush(value);
                }
            }
        }

        [DataMember]
        public int RgbLong
        {
            get
            {
                return _rgbLong;
            }

            set
            {
                if (this.Set(() => RgbLong, ref _rgbLong, value))
                {
                    UpdateFromRgbLong(value);
                }
            }
        }

        [DataMember]
        public Rgb RgbColor
        {
            get
            {
                return _rgbColor;
            }

            set
            {
                if (this.Set(() => RgbColor, ref _rgbColor, value))
                {
                    UpdateFromRgb(value);
                }
            }
        }

        /// <summary>
        /// Writes fields rather than properties so the RgbColor and RgbLong setters do not run
        /// their own updates back into Brush; Set has already announced Brush itself.
        /// </summary>
        private void UpdateFromBrush(SolidColorBrush value)
        {
            _rgbColor = Rgb.FromBrush(value);
            _rgbLong = _rgbColor.ToLong();

            RaisePropertyChanged(() => RgbColor);
            RaisePropertyChanged(() => RgbLong);
        }

        private void UpdateFromRgbLong(int value)
        {
            _rgbColor = Rgb.FromLong(value);
            _brush = _rgbColor.ToBrush();

            RaisePropertyChanged(() => RgbColor);
            RaisePropertyChanged(() => Brush);
        }

        private void UpdateFromRgb(Rgb value)
        {
            _rgbLong = value.ToLong();
            _brush = value.ToBrush();

            RaisePropertyChanged(() => RgbLong);
            RaisePropertyChanged(() => Brush);
        }
    }
}
