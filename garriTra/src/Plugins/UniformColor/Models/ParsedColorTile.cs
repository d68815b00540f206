/*
 * A color found on a shape that can be redirected to a theme color and later put back. Apply
 * records the target and writes its theme index onto the underlying Office color object by
 * property name through reflection, and Undo clears the target and writes the color held in Value
 * back the same way.
 */
using Microsoft.Office.Core;
using Vanara.Extensions.Reflection;

namespace garriTra.Plugins.UniformColor.Models
{
    public class ParsedColorTile : ColorFormatModel
    {
        private ThemeColorTile _targetColor;

        public ParsedColorTile(ColorFormat value, ColorKind kind, ShapeModel shape)
            : base(value, kind, shape)
        {
        }

        public ThemeColorTile TargetColor
        {
            get => _targetColor;
            set => SetProperty(ref _targetColor, value);
        }

        public void Apply(ThemeColorTile targetColorTile)
        {
            TargetColor = targetColorTile;
            // A null target clears TargetColor and leaves the shape color untouched.
            if (targetColorTile == null)
            {
                return;
            }

            object instance = Value.Instance;
            ColorFormat original = Value;
            instance.SetPropertyValue<MsoThemeColorSchemeIndex>(
                nameof(Microsoft.Office.Core.ColorFormat.ObjectThemeColor),
                targetColorTile.OfficeThemeColor.ObjectThemeColor);

            // 主题色需保留原有的亮度和色调
            if (original.Type == MsoColorType.msoColorTypeScheme)
            {
                // Written after ObjectThemeColor, so the brightness and tint held in Value are the
                // last values set on the instance; colors that are not scheme colors skip this
                // step.
                instance.SetPropertyValue<float>(nameof(Microsoft.Office.Core.ColorFormat.Brightness), Value.Brightness);
                instance.SetPropertyValue<float>(nameof(Microsoft.Office.Core.ColorFormat.TintAndShade), Value.TintAndShade);
            }
        }

        public void Undo()
        {
            TargetColor = null;
            object instance = Value.Instance;
            // An RGB color is restored from its RGB value alone; every other color type gets its
            // theme index, brightness and tint written back.
            if (Value.Type == MsoColorType.msoColorTypeRGB)
            {
                instance.SetPropertyValue<int>(nameof(Microsoft.Office.Core.ColorFormat.RGB), Value.Rgb);
                return;
            }

            instance.SetPropertyValue<MsoThemeColorSchemeIndex>(
                nameof(Microsoft.Office.Core.ColorFormat.ObjectThemeColor),
                Value.ObjectThemeColor);
            instance.SetPropertyValue<float>(nameof(Microsoft.Office.Core.ColorFormat.Brightness), Value.Brightness);
            instance.SetPropertyValue<float>(nameof(Microsoft.Office.Core.ColorFormat.TintAndShade), Value.TintAndShade);
        }
    }
}
