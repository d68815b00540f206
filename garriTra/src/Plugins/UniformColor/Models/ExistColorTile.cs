/*
 * Groups color uses into one swatch. The constructor copies every use into ColorFormats, then
 * keeps one entry per kind and color in DisplayColorFormats, keyed by theme index for scheme
 * colors and by RGB otherwise. The first displayed entry becomes CurrentColor and decides
 * IsThemeColor. Only TargetColor can change afterwards.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Office.Core;
using MoreLinq;

namespace garriTra.Plugins.UniformColor.Models
{
    /// <summary>
    /// A group of color uses shown as one swatch; ColorFormats keeps every use so a change can
    /// reach all of them.
    /// </summary>
    public class ExistColorTile : ColorTile
    {
        private ThemeColorTile _targetColor;

        private readonly ObservableCollection<ColorFormatModel> _colorFormats;

        private readonly ObservableCollection<ColorFormatModel> _displayColorFormats;

        private readonly ColorFormatModel _currentColor;

        private readonly bool _isThemeColor;

        public ExistColorTile(IEnumerable<ColorFormatModel> colorFormats)
        {
            // This copy must come first, because the de-duplication below reads it through
            // ColorFormats.
            _colorFormats = new ObservableCollection<ColorFormatModel>(colorFormats);
            // 同一种类且颜色相同的只显示一个
            _displayColorFormats = new ObservableCollection<ColorFormatModel>(
                ColorFormats.DistinctBy(model => new
                {
                    model.Kind,
                    Color = model.Value.Type == MsoColorType.msoColorTypeScheme
                        ? $"{MsoColorType.msoColorTypeScheme}:{model.Value.ObjectThemeColor}"
                        : $"{MsoColorType.msoColorTypeRGB}:{model.Value.Rgb}"
                }));
            // An empty input gives a null CurrentColor and IsThemeColor false.
            _currentColor = DisplayColorFormats.FirstOrDefault();
            // For example, two fills with RGB 255 collapse into one display entry, but a fill and
            // an outline with that RGB both stay, since Kind differs.
            _isThemeColor = CurrentColor != null && CurrentColor.Value.Type == MsoColorType.msoColorTypeScheme;
        }

        public ThemeColorTile TargetColor
        {
            get => _targetColor;
            // SetProperty raises property-change notification so bound views see the new target.
            set => SetProperty(ref _targetColor, value);
        }

        public ObservableCollection<ColorFormatModel> ColorFormats => _colorFormats;
        public ObservableCollection<ColorFormatModel> DisplayColorFormats => _displayColorFormats;
        public ColorFormatModel CurrentColor => _currentColor;
        public bool IsThemeColor => _isThemeColor;
    }
}
