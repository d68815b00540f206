/*
 * Holds the user's join-image choices for binding and persists them as JSON in the application
 * setting JoinImagesSetting. Because the class carries DataContract, Json.NET writes and reads
 * only the DataMember properties, so the commands and backing fields stay out of the stored text.
 * LoadSettings copies a stored JSON string onto this instance, and SaveSettings writes the JSON
 * from ToString back and saves it. The three colour commands share one dialog helper, which
 * returns a new brush only when the user confirms.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Controls.ColorPicker;
using garriTra.Helpers;
using garriTra.Plugins.JoinImages.Properties;
using Microsoft.Office.Interop.PowerPoint;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace garriTra.Plugins.JoinImages.ViewModels.JoinImages
{
    [DataContract]
    public class UserSetting : ViewModelBase
    {
        [DataMember]
        public int FullWidth
        {
            get => _fullWidth;
            set => Set(() => FullWidth, ref _fullWidth, value);
        }
        /// <summary>
        /// Defaults apply when no stored setting exists or when the stored JSON omits a property,
        /// because PopulateObject sets only the members it finds.
        /// </summary>
        private int _fullWidth = 1280;
        [DataMember]
        public bool IncludeHeader
        {
            get => _includeHeader;
            set => Set(() => IncludeHeader, ref _includeHeader, value);
        }

        private bool _includeHeader;

        [DataMember]
        public bool IncludeFooter
        {
            get => _includeFooter;
            set => Set(() => IncludeFooter, ref _includeFooter, value);
        }

        private bool _includeFooter;

        [DataMember]
        public bool FillWithBlank
        {
            get => _fillWithBlank;
            set => Set(() => FillWithBlank, ref _fillWithBlank, value);
        }

        private bool _fillWithBlank;

        [DataMember]
        public int HorizontalCount
        {
            get => _horizontalCount;
            set => Set(() => HorizontalCount, ref _horizontalCount, value);
        }

        private int _horizontalCount = 3;

        [DataMember]
        public double InnerMarginValue
        {
            get => _innerMarginValue;
            set => Set(() => InnerMarginValue, ref _innerMarginValue, value);
        }
        private double _innerMarginValue = 1;

        [DataMember]
        public double OuterMarginValue
        {
            get => _outerMarginValue;
            set => Set(() => OuterMarginValue, ref _outerMarginValue, value);
        }
        private double _outerMarginValue = 1;

        [DataMember]
        public SolidColorBrush Background
        {
            get => _background;
            set => Set(() => Background, ref _background, value);
        }
        /// <summary>
        /// The background brush defaults to light gray, and WatermarkBackground below uses the same
        /// default.
        /// </summary>
        private SolidColorBrush _background = Brushes.LightGray;

        [DataMember]
        public bool IncludeWatermark
        {
            get => _includeWatermark;
            set => Set(() => IncludeWatermark, ref _includeWatermark, value);
        }

        [DataMember]
        public string WatermarkContent
        {
            get => _watermarkContent;
            set => Set(() => WatermarkContent, ref _watermarkContent, value);
        }

        [DataMember]
        public SolidColorBrush WatermarkFontColor
        {
            get => _watermarkFontColor;
            set => Set(() => WatermarkFontColor, ref _watermarkFontColor, value);
        }

        [DataMember]
        public SolidColorBrush WatermarkBackground
        {
            get => _watermarkBackground;
            set => Set(() => WatermarkBackground, ref _watermarkBackground, value);
        }
        private SolidColorBrush _watermarkBackground = Brushes.LightGray;
        private SolidColorBrush _watermarkFontColor = Brushes.White;
        /// <summary>
        /// The default watermark text is read from the resources when the object is created; any
        /// stored value then replaces it.
        /// </summary>
        private string _watermarkContent = Resources.JoinImages_DefaultWatermarkContent;
        private bool _includeWatermark;
        private RelayCommand<MetroWindow> _setBackgroundCommand;
        private RelayCommand<MetroWindow> _setWatermarkBackgroundCommand;
        private RelayCommand<MetroWindow> _setWatermarkFontColorCommand;

        /// <summary>
        /// Each command is created on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public RelayCommand<MetroWindow> SetBackgroudCommand =>
            _setBackgroundCommand ?? (_setBackgroundCommand =
                new RelayCommand<MetroWindow>(ExecuteSetBackgroudCommand));

        public RelayCommand<MetroWindow> SetWatermarkFontColorCommand =>
            _setWatermarkFontColorCommand ?? (_setWatermarkFontColorCommand =
                new RelayCommand<MetroWindow>(ExecuteSetWatermarkFontColorCommand));

        public RelayCommand<MetroWindow> SetWatermarkBackgroundCommand =>
            _setWatermarkBackgroundCommand ?? (_setWatermarkBackgroundCommand =
                new RelayCommand<MetroWindow>(ExecuteSetWatermarkBackgroundCommand));

        public void LoadSettings()
        {
            string joinImagesSetting = Settings.Default.JoinImagesSetting;
            // An empty or whitespace setting leaves the defaults in place.
            if (string.IsNullOrWhiteSpace(joinImagesSetting))
            {
                return;
            }
            try
            {
                // Fills in this existing instance instead of creating a new one, so bindings keep
                // their source object.
                JsonConvert.PopulateObject(joinImagesSetting, this);
            }
            catch (System.Exception)
            {
                // Unreadable JSON is cleared only in memory; the change reaches disk only when
                // Settings.Default.Save runs, as it does in SaveSettings.
                Settings.Default.JoinImagesSetting = null;
            }
        }

        public void SaveSettings()
        {
            // ToString is overridden below to return this object's JSON.
            Settings.Default.JoinImagesSetting = ToString();
            Settings.Default.Save();
        }

        private void ExecuteSetBackgroudCommand(MetroWindow metroWindow)
        {
            Background = SetBackgroundColor(metroWindow, Background);
        }

        private void ExecuteSetWatermarkFontColorCommand(MetroWindow metroWindow)
        {
           WatermarkFontColor = SetBackgroundColor(metroWindow, WatermarkFontColor);
        }

        /// <summary>
        /// Shared by all three colour commands: it opens the colour dialog, owned by the given
        /// window, starting from the brush's current colour.
        /// </summary>
        private SolidColorBrush SetBackgroundColor(MetroWindow metroWindow, SolidColorBrush brush)
        {
            var existingColor = brush.Color;

            var picker = new ColorPickerDialog
            {
                InitialColor = existingColor,
                Owner = metroWindow
            };

            bool? showDialog = picker.ShowDialog();
            // Only an explicit true counts. A cancelled or closed dialog returns the original
            // brush, so Set sees the same reference and raises no change.
            if (showDialog != null && System.Convert.ToBoolean(showDialog))
            {
                brush = new SolidColorBrush(picker.SelectedColor);
            }

            return brush;
        }

        private void ExecuteSetWatermarkBackgroundCommand(MetroWindow metroWindow)
        {
            WatermarkBackground = SetBackgroundColor(metroWindow, WatermarkBackground);
        }

        public override string ToString() => JsonConvert.SerializeObject(this);
    }
}
