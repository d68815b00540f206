/*
 * Crop presets turn the selected shapes and the user settings into stored crop width and height
 * values. Preset holds a kind and a lock flag. PresetRatio computes the height from the current
 * width and a fixed ratio, adjusting for slide-percent units. The 16:9, 1:1 and 4:3 presets are
 * locked ratio presets. PresetCustom captures its ratio from the settings on the first locked
 * refresh and defers to PresetRatio while the lock holds. PresetLast copies the size of the last
 * shape, converted into the setting's unit.
 */
#nullable enable
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;

namespace garriTra.Plugins.CropPictures.Models.Presets;

/// <summary>
/// 预设类型
/// </summary>
public abstract class Preset
{
    private readonly PresetKind _kind;
    private readonly bool _isLocked;

    /// <summary>
    /// 刷新插图剪裁状态
    /// </summary>
    /// <param name="shapeRange">需要刷新的插图范围</param>
    /// <param name="setting">当前预设的设置对象</param>
    /// <param name="isLocked">预设是否已锁定</param>
    public abstract void RefreshSettings(ShapeRange? shapeRange, UserSettings? setting, bool isLocked = false);

    protected Preset(PresetKind kind, bool isLocked)
    {
        _kind = kind;
        _isLocked = isLocked;
    }

    /// <summary>
    /// 预设类型
    /// </summary>
    public PresetKind Kind => _kind;

    /// <summary>
    /// 预设是否已锁定
    /// </summary>
    public bool IsLocked => _isLocked;
}

/// <summary>
/// 16:9 比例预设
/// </summary>
public class Preset16X9 : PresetRatio
{
    public Preset16X9() : base(PresetKind._16x9, true, 16.0 / 9.0)
    {
    }
}

/// <summary>
/// 1:1 比例预设
/// </summary>
public class Preset1X1 : PresetRatio
{
    public Preset1X1() : base(PresetKind._1x1, true, 1.0)
    {
    }
}

/// <summary>
/// 4:3 比例预设
/// </summary>
public class Preset4X3 : PresetRatio
{
    public Preset4X3() : base(PresetKind._4x3, true, 4.0 / 3.0)
    {
    }
}

/// <summary>
/// 自定义比例预设：根据用户最后选择的比例，作为下一次插图的比例
/// </summary>
public class PresetCustom : PresetRatio
{
    /// <summary>
    /// Shows whether a ratio has been captured during the current lock period.
    /// </summary>
    private bool _isFirstCalled = false;

    public PresetCustom() : base(PresetKind.Custom, false)
    {
    }

    public override void RefreshSettings(ShapeRange? shapeRange, UserSettings? setting, bool isLocked = false)
    {
        // The ratio is captured only on the first locked refresh, from the last saved width and
        // height, so it stays fixed while the lock holds; a zero last height gives an infinite or
        // NaN ratio. A percent ratio is scaled by the slide aspect, which the base divides out.
        if (!_isFirstCalled && isLocked)
        {
            // The flag is set even when setting is null, in which case ratio keeps its previous
            // value.
            _isFirstCalled = true;
            if (setting != null)
            {
                // Example: a saved crop of 80 by 60 gives a ratio of 1.333.
                ratio = setting.CropSettings.CropWidth / setting.CropSettings.CropHeight;
                Shape? shape = shapeRange?.OfType<Shape>().LastOrDefault();
                if (setting.CropSettings.Unit == Unit.SlidePercent && shape != null)
                {
                    Size slideSize = SlideSizeHelper.GetSlideSize(shape);
                    // Example: 50 by 50 percent on a 16:9 slide gives a raw ratio of 1, which
                    // becomes 1.778 in real proportions.
                    ratio *= slideSize.Width / slideSize.Height;
                }
            }
        }

        if (_isFirstCalled && !isLocked)
        {
            // Unlocking clears the flag, so the next locked refresh captures a fresh ratio.
            _isFirstCalled = false;
        }

        // While unlocked, no base call happens, so this preset leaves the settings untouched.
        if (_isFirstCalled)
        {
            base.RefreshSettings(shapeRange, setting, isLocked);
        }
    }
}

/// <summary>
/// 最后一次使用比例预设：使用用户最后一次选中的插图来更新最后的设置
/// </summary>
public class PresetLast : Preset
{
    public PresetLast() : base(PresetKind.Last, false)
    {
    }

    public override void RefreshSettings(ShapeRange? shapeRange, UserSettings? setting, bool isLocked = false)
    {
        // Only the last shape in the range counts. A null or empty range makes no change.
        Shape? shape = shapeRange?.OfType<Shape>().LastOrDefault();
        if (shape == null)
        {
            return;
        }

        // These point values stay in place when the unit is null or not one of the listed cases.
        double width = shape.Width;
        double height = shape.Height;

        switch (setting?.CropSettings.Unit)
        {
            case Unit.Millimeter:
            {
                // The converted values pass through float, so they keep only single precision.
                height = (float)UnitConverter.PointToMillimeter(shape.Height);
                width = (float)UnitConverter.PointToMillimeter(shape.Width);
                break;
            }
            case Unit.Point:
                height = shape.Height;
                width = shape.Width;
                break;
            case Unit.SlidePercent:
            {
                Size size = SlideSizeHelper.GetSlideSize(shape);
                // Example: a shape 480 points wide on a 960-point-wide slide gives a width of 50.
                height = shape.Height / size.Height * 100.0;
                width = shape.Width / size.Width * 100.0;
                break;
            }
        }

        // Nothing is written when setting is null.
        setting?.CropSettings.SetPrivateProperty(width, height);
    }
}

/// <summary>
/// 比例预设基类：基于高宽比的调整基类，这个修改应该是基于现有插入的图片，而不是自定义给定
/// </summary>
public abstract class PresetRatio : Preset
{
    /// <summary>
    /// Internal so PresetCustom can replace it after construction.
    /// </summary>
    internal double ratio;

    /// <summary>
    /// Used by PresetCustom. It leaves the ratio at 0 until a value is captured.
    /// </summary>
    protected PresetRatio(PresetKind kind, bool isLocked) : base(kind, isLocked)
    {
    }

    protected PresetRatio(PresetKind kind, bool isLocked, double ratio) : base(kind, isLocked)
    {
        this.ratio = ratio;
    }

    public override void RefreshSettings(ShapeRange? shapeRange, UserSettings? setting, bool isLocked = false)
    {
        // 根据单位进行相应的调整
        double slideAspect = 1;
        // For millimeter and point units slideAspect stays 1, so the ratio applies to the values
        // directly.
        if (setting?.CropSettings.Unit == Unit.SlidePercent)
        {
            Shape? shape = shapeRange?.OfType<Shape>().LastOrDefault();
            if (shape == null)
            {
                // Percent units need a shape to find the slide size. Without one, the settings
                // stay unchanged.
                return;
            }

            Size slideSize = SlideSizeHelper.GetSlideSize(shape);
            slideAspect = slideSize.Width / slideSize.Height;
        }

        /* 计算相应的宽高 */
        double uH = ratio / slideAspect;

        // The height is the width divided by the ratio in settings space. Example: a 16:9 preset
        // with a width of 160 mm gives 90 mm. On a 16:9 slide with percent units, uH is 1, so a
        // width of 50 gives a height of 50.
        double? usw = setting?.CropSettings.CropWidth / uH;
        // Null is passed for the width and the computed height is passed as the second argument. A
        // null setting skips the call.
        setting?.CropSettings.SetPrivateProperty(null, usw);
    }
}
