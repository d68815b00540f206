using garriTra.Helpers.ShapesHelper;
using System;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using ppApp = Microsoft.Office.Interop.PowerPoint.Application;
using DrawingSize = System.Drawing.Size;
using WPFSize = System.Windows.Size;
using WPFPoint = System.Windows.Point;
using Visibility = System.Windows.Visibility;
using Path = System.IO.Path;

namespace garriTra.Plugins.DesignTools;

public class NativeSelection : INativeDesignTools
{
    
    private readonly IAddin _addin;
    
    public NativeSelection(IAddin addin)
    {
        _addin = addin;
    }
    
    /// <summary>
    /// 组合对象
    /// </summary>
    public object Group(INative.Message config) => NativeHelper.Try(config, GroupAsync);

    /// <summary>
    /// 组合对象
    /// </summary>
    public async Task GroupAsync() => await _addin.Application.Invoke(GroupCore);
    void GroupCore()
    {
        // Groups all selected shapes into one group.
        _addin.Application.ActiveWindow.Selection.ShapeRange.Group();;
    }
    /// <summary>
    /// 取消组合
    /// </summary>
    public object UnGroup(INative.Message config) =>  NativeHelper.Try(config, UnGroupAsync);
    /// <summary>
    /// 取消组合
    /// </summary>
    public async Task UnGroupAsync() => await _addin.Application.Invoke(UnGroupCore);
    
    
    /// <summary>
    /// 取消所有组合
    /// </summary>
    public async Task UnGroupAllAsync() => await _addin.Application.Invoke(UnGroupAllCore);
    /// <summary>
    /// 取消所有组合
    /// </summary>
    public object UnGroupAll(INative.Message config) => NativeHelper.Try(config, UnGroupAllAsync);

    private void UnGroupAllCore()
    {
        // Each group of the selection is ungrouped one by one rather than ungrouping the whole
        // range at once as UnGroupCore does.
        _addin.Application.ActiveWindow.Selection.ShapeRange.UnGroupAll();
    }

    private void UnGroupCore()
    {
        _addin.Application.ActiveWindow.Selection.ShapeRange.Ungroup();
    }

    internal static void HideShape(Shape shape)
    {
        // A group is not hidden itself; each of its grouped shapes is hidden instead.
        if (shape.Type == MsoShapeType.msoGroup)
            foreach (var groupedShape in shape.GroupItems.OfType<Shape>())
                HideShape(groupedShape);
        else shape.Visible = MsoTriState.msoFalse;
    }

    /// <summary>
    /// 设置对象的层级关系
    /// </summary>
    public object ZOrder(INative.Message config) => NativeHelper.Try<ZOrderConfig>(config, ZOrderAsync);
    /// <summary>
    /// 设置对象的层级关系
    /// </summary>
    public async Task ZOrderAsync(ZOrderConfig config) => await _addin.Application.Invoke(()=>
    {
        // Applies the same stacking command from the config to every selected shape in one call.
        _addin.Application.ActiveWindow.Selection.ShapeRange.ZOrder(config.MsoZOrderCmd);
    });
    public record ZOrderConfig(MsoZOrderCmd MsoZOrderCmd);

    public object ShowOrHideShapes(INative.Message config) =>
        NativeHelper.Try(config, ShowOrHideShapesAsync);
    /// <summary>
    /// 显示|隐藏对象
    /// </summary>
    public async Task ShowOrHideShapesAsync() => await _addin.Application.Invoke(ShowOrHideShapesCore);

    /// <summary>
    /// With any shape selected, hides only the selected shapes; with none selected, makes every
    /// shape on the selected slides visible again, so the same command both hides and restores.
    /// </summary>
    private void ShowOrHideShapesCore()
    {
        var selection = _addin.Application.ActiveWindow.Selection;
        // ShapeRange is read only for a shape or text selection, so a selection without shapes
        // falls through to the restore branch instead of hiding nothing.
        if (selection.Type is PpSelectionType.ppSelectionShapes or PpSelectionType.ppSelectionText
            && selection.ShapeRange.OfType<Shape>().Any())
        {
            var shapeRange = selection.ShapeRange;
            if (shapeRange == null) return;
            foreach (Shape shape in shapeRange)
                shape.Visible = MsoTriState.msoFalse;
        }
        else
        {
            if (selection == null) return;
            // SlideRange covers every slide in the selection, so with several slides selected all
            // of their shapes are shown again.
            foreach (var shape in selection.SlideRange.Shapes.OfType<Shape>())
                shape.Visible = MsoTriState.msoTrue;
        }
    }
}
