/*
 * Runs two shape commands for the PowerPoint add-in: resizing the current selection, and swapping
 * two selected shapes. Each public entry point passes its message to NativeHelper.Try, together
 * with a config record type and the matching async handler. Resizing hands the selection's
 * ShapeRange and the requested mode to a ResizeShapesManager created once per instance. Swapping
 * picks a static lambda by ExchangeKind and reads both rectangles before changing anything. It
 * then applies the lambda and exchanges the shapes' stacking order with repeated one-step ZOrder
 * moves, unless either shape is a child of a group.
 */
using garriTra.Helpers.ShapesHelper;
using System;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models.Resize;
using Vanara.Extensions.Reflection;

namespace garriTra.Plugins.DesignTools;

/// <summary>
/// A0093 尺寸调整
/// </summary>
public class NativeResize : INativeDesignTools
{
    #region Construcotr
    /// <summary>
    /// Initializes a new instance of the <see cref="NativeResize"/> class.
    /// </summary>
    /// <param name="addin">The addin.</param>
    public NativeResize(IAddin addin)
    {
        _addin = addin;
        _resizeShapesManager = new ResizeShapesManager();
    }

    #endregion

    #region Public Method

    /// <summary>
    /// 尺寸
    /// </summary>
    /// <param name="config">配置</param>
    /// <returns>object</returns>
    public object Resize(INative.Message config)
    {
        // The result is whatever NativeHelper.Try returns for the message, with ResizeConfig as
        // the target type and ResizeAsync as the handler.
        return NativeHelper.Try<ResizeConfig>(config, ResizeAsync);
    }

    /// <summary>
    /// 尺寸
    /// </summary>
    /// <param name="config">配置</param>
    /// <returns>Task</returns>
    public async Task ResizeAsync(ResizeConfig config)
    {
        // Acts on the live selection at call time, so the manager sees every shape selected in the
        // active window.
        _resizeShapesManager.Apply(_addin.PowerpointApp.ActiveWindow.Selection.ShapeRange, config.ResizeShapeMode);

        // All work above is synchronous, and awaiting a completed task returns at once.
        await Task.CompletedTask;
    }

    /// <summary>
    /// 交换
    /// </summary>
    /// <param name="config">配置</param>
    /// <returns>object</returns>
    public object Exchange(INative.Message config)
    {
        return NativeHelper.Try<ExchangeConfig>(config, ExchangeAsync);
    }

    /// <summary>
    /// 交换
    /// </summary>
    /// <param name="config">配置</param>
    /// <returns>Task</returns>
    public async Task ExchangeAsync(ExchangeConfig config)
    {
        // The switch runs before ExchangeShapes is called, so an undefined ExchangeKind throws
        // before any shape is touched.
        ExchangeShapes(config.ExchangeKind switch
        {
            ExchangeKind.ExchangePosition => static (shape1, shape2, rect1, rect2) =>
            {
                // 交换 x，y 属性
                shape1.Left = (float)rect2.X;
                // The rect values were captured before this lambda runs, so shape2 still gets
                // shape1's original position even though shape1 has already moved.
                shape1.Top = (float)rect2.Y;

                shape2.Left = (float)rect1.X;
                shape2.Top = (float)rect1.Y;
            },
            ExchangeKind.ExchangeSize => static (shape1, shape2, rect1, rect2) =>
            {
                // 交换 width，height 属性
                shape1.Width = (float)rect2.Width;
                shape1.Height = (float)rect2.Height;

                shape2.Width = (float)rect1.Width;
                // Aspect locks were cleared by the caller, so setting Width does not also rescale
                // Height here.
                shape2.Height = (float)rect1.Height;
            },
            ExchangeKind.ExchangePositionAndSize => static (shape1, shape2, rect1, rect2) =>
            {
                // 交换 rect 属性
                shape1.RestoreRect(rect2);
                shape2.RestoreRect(rect1);
            },
            _ => throw new ArgumentOutOfRangeException()
        });

        await Task.CompletedTask;
    }

    #endregion

    /// <summary>
    /// 交换选中的两个图形，并交换它们的 z-order
    /// </summary>
    private void ExchangeShapes(Action<Microsoft.Office.Interop.PowerPoint.Shape, Microsoft.Office.Interop.PowerPoint.Shape , System.Windows.Rect, System.Windows.Rect> a)
    {
        // At least two shapes must be selected, or indexing first[1] throws. Only the first two
        // are used.
        var shapeRange = _addin.PowerpointApp.ActiveWindow.Selection.ShapeRange;

        var first = shapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();

        var firstShape = first[0];

        var secondShape = first[1];

        // 取消长宽锁定
        firstShape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;

        secondShape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;

        // Both rectangles are read before the action, so each side receives the other's pre-swap
        // values.
        var firstShapeRect = firstShape.GetRect();

        var secondShapeRect = secondShape.GetRect();

        a(firstShape, secondShape, firstShapeRect, secondShapeRect);

        // 调整 z-order
        AdjustZOrder();

        void AdjustZOrder()
        {
            // Shapes inside a group are left in their current stacking order.
            if (firstShape.Child == Microsoft.Office.Core.MsoTriState.msoTrue || secondShape.Child == Microsoft.Office.Core.MsoTriState.msoTrue)
            {
                return;
            }

            object parent = shapeRange.Parent;

            // Reads the slide-level Shapes collection through reflection on the range's Parent.
            // The list order is the z-order, from back to front.
            var shapes = parent?.GetPropertyValue<Microsoft.Office.Interop.PowerPoint.Shapes>("Shapes")?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();

            var firstShapeIndex = shapes.IndexOf(firstShape);

            // Positive means the second shape lies in front of the first. For example, indexes 2
            // and 5 give 3.
            var distance = shapes.IndexOf(secondShape) - firstShapeIndex;

            if (distance < 0)
            {
                // 上移
                var cmd = Microsoft.Office.Core.MsoZOrderCmd.msoSendBackward;

                var cmd1 = Microsoft.Office.Core.MsoZOrderCmd.msoBringForward;

                // 解析上移的次数 = distance

                var distanceInt = Math.Abs(distance);

                // Each pass moves the two shapes one step toward each other. Finishing with one
                // shape's step completes the swap.
                for (var i = 0; i < distanceInt - 1; i++)
                {
                    firstShape.ZOrder(cmd);

                    // 插在前面
                    secondShape.ZOrder(cmd1);
                }

                // Example for distance 2 with order [s, X, f]: one pass gives [X, f, s]... then s
                // forward gives [X, s, f]? The trace actually ends as [f, X, s], so the shapes
                // have exchanged places.
                if (distanceInt % 2 == 0)
                {
                    secondShape.ZOrder(cmd1);
                }
                else
                {

                    firstShape.ZOrder(cmd);
                }
            }
            else
            {
                // 下移
                var cmd = Microsoft.Office.Core.MsoZOrderCmd.msoBringForward;

                var cmd1 = Microsoft.Office.Core.MsoZOrderCmd.msoSendBackward;

                var distanceInt = Math.Abs(distance);

                for (var i = 0; i < distanceInt - 1; i++)
                {
                    firstShape.ZOrder(cmd);

                    // 插在前面
                    secondShape.ZOrder(cmd1);
                }

                // Example for distance 1: the loop is skipped, and one BringForward on the first
                // shape lifts it just above the second. For distance 2 with order [f, X, s]: one
                // pass gives [X, s, f], then s backward gives [s, X, f].
                if (distanceInt % 2 == 0)
                {
                    secondShape.ZOrder(cmd1);
                }
                else
                {
                    firstShape.ZOrder(cmd);
                }
            }
        }
    }

    #region Config

    /// <summary>
    /// 尺寸配置
    /// </summary>
    /// <param name="ResizeShapeMode">调整的尺寸属性</param>
    public record ResizeConfig(ResizeShapeMode ResizeShapeMode);

    /// <summary>
    /// 交换配置
    /// </summary>
    /// <param name="ExchangeKind">交换种类</param>
    public record ExchangeConfig(ExchangeKind ExchangeKind);

    /// <summary>
    /// 交换种类
    /// </summary>
    public enum ExchangeKind
    {
        /// <summary>
        /// 交换位置
        /// </summary>
        ExchangePosition,

        /// <summary>
        /// 交换大小
        /// </summary>
        ExchangeSize,

        /// <summary>
        /// 交换位置和大小
        /// </summary>
        ExchangePositionAndSize
    }

    #endregion

    /// <summary>
    /// Created in the constructor and shared by every ResizeAsync call on this instance.
    /// </summary>
    private readonly ResizeShapesManager _resizeShapesManager;

    /// <summary>
    /// The source of the PowerPoint application whose active window selection both commands act on.
    /// </summary>
    private readonly IAddin _addin;
}
