/*
 * Provides extension methods that read the current PowerPoint selection as a ShapeRange and select
 * shapes or ranges in the window. Before selecting, the shape's parent is brought into view,
 * whether it is a slide, a master or a custom layout. Every method catches its exceptions and logs
 * them through the ILogger resolved from Mvx.IoCProvider. A failure therefore gives a null range
 * or leaves the selection unchanged, rather than throwing to the caller.
 */
using Microsoft.Extensions.Logging;
using MvvmCross;
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.SelectionHelper
{
    public static class ShapeRangeHelper
    {
        /// <summary>
        /// 获取当前选定的图形范围
        /// </summary>
        /// <param name="selection">Selection 对象</param>
        /// <param name="needChildShapes">需要返回多选图形中的子图形，默认需要</param>
        /// <returns></returns>
        public static ShapeRange GetSelectedShapeRange(this Selection selection, bool needChildShapes = true)
        {
            // Stays null when the selection is neither shapes nor text, or when reading it throws.
            ShapeRange shapeRange = null;
                try
                {
                    switch (selection.Type)
                    {
                        case PpSelectionType.ppSelectionShapes:
                        // A text selection also yields a range, made of the shapes holding the
                        // selected text.
                        case PpSelectionType.ppSelectionText:
                        {
                            // HasChildShapeRange is true when shapes inside a group are selected;
                            // needChildShapes then returns those inner shapes rather than the
                            // group.
                            shapeRange = needChildShapes && selection.HasChildShapeRange
                                ? selection.ChildShapeRange
                                : selection.ShapeRange;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Failed to get the selected shape range.");
                }

            return shapeRange;
        }

        /// <summary>
        /// 选择图形范围
        /// </summary>
        /// <param name="shapeRange">当前图形范围</param>
        /// <param name="replace">是否替换之前选择的图形</param>
        public static void TrySelect(this ShapeRange shapeRange, bool replace = true)
        {
            try
            {
                // ReSharper disable once InvertIf
                if (shapeRange != null)
                {
                    // The parent is activated first so that Select acts on the view that shows the
                    // range.
                    ActivateParent(shapeRange.Parent);
                    // msoTrue replaces the current selection; msoFalse adds the range to it.
                    shapeRange.Select(
                        replace
                            ? MsoTriState.msoTrue
                            : MsoTriState.msoFalse);
                }
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Failed to select the shape range.");
            }
        }
        /// <summary>
        /// 选择图形
        /// </summary>
        /// <param name="shape">图形</param>
        /// <param name="replace">是否替换之前选择的图形</param>
        public static void TrySelect(this Shape shape, bool replace = true)
        {
            try
            {
                // A null shape throws here inside the try, so it is only logged.
                ActivateParent(shape.Parent);
                shape.Select(replace ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Failed to select the shape.");
            }
        }

        /// <summary>
        /// 显示图形所在的幻灯片、母版或版式
        /// </summary>
        /// <param name="parent">图形的父对象</param>
        private static void ActivateParent(object parent)
        {
            // Only Slide, Master and CustomLayout parents are handled, tested in that order; any
            // other parent is left alone.
            if (parent is Slide slide)
            {
                slide.TrySelect();
                return;
            }

            if (parent is Master master)
            {
                master.TrySelect();
                return;
            }

            if (parent is CustomLayout customLayout)
            {
                customLayout.TrySelect();
            }
        }
    }
}
