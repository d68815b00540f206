/*
 * Crops a PowerPoint shape to its visible content while keeping its rotation. AutoCrop picks a
 * path by application version: newer versions intersect the shape with a rectangle covering its
 * own bounds, while 2010 and older strip the line, fill and text margins, paste a metafile copy
 * and keep one ungrouped piece. Both paths run inside RetainOriginalShape, which zeroes the
 * rotation before the crop and applies the saved angle to the range the crop returns.
 */
using System;
using System.Windows;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Logging;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.ShapesHelper;

namespace garriTra.Plugins.DesignTools.Helpers
{
    internal static class CropHelper
    {
        internal static void AutoCrop(Shape shape)
        {
            // Only versions above PowerPoint 2010 take the MergeShapes path; 2010 itself uses the
            // metafile path.
            if (VersionHelper.GetVersion(shape.Application) > garriTra.Helpers.ApplicationHelper.Version.PowerPoint2010)
            {
                AutoCropNew(shape);
            }
            else
            {
                AutoCropOld(shape);
            }
        }

        private static void AutoCropOld(Shape shape)
        {
            RetainOriginalShape(shape, () =>
                {
                    // Parent is read as an object, so the Shapes collection is fetched by property
                    // name through InvokeHelper.
                    Shapes shapes = InvokeHelper.InvokeGetProperty<Shapes>((object)shape.Parent, "Shapes", true);
                    shape.Line.Visible = MsoTriState.msoFalse;
                    shape.Fill.Visible = MsoTriState.msoFalse;

                    // 去除文本框间距
                    shape.TextFrame.MarginLeft = 0;
                    shape.TextFrame.MarginRight = 0;
                    shape.TextFrame.MarginTop = 0;
                    shape.TextFrame.MarginBottom = 0;
                    // 关闭自动换行调整
                    shape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
                    shape.TextFrame.WordWrap = MsoTriState.msoFalse;
                    // 设置文本样式
                    shape.TextEffect.PresetShape = MsoPresetTextEffectShape.msoTextEffectShapePlainText;

                    // 保存原始位置
                    Rect r = PositionHelper.GetRect(shape);

                    // 粘贴成图
                    shape.Copy();
                    // Pasting as an enhanced metafile and ungrouping splits the copy into separate
                    // pieces.
                    GroupShapes paste = shapes.PasteSpecial(PpPasteDataType.ppPasteEnhancedMetafile).Ungroup().GroupItems;

                    // Returning null tells RetainOriginalShape to skip restoring the rotation.
                    if (paste.Count < 2)
                    {
                        return null;
                    }

                    // COM collections are 1-based, so this is the last piece; the loop below
                    // deletes pieces 1 to Count-1, running backwards so the remaining indexes stay
                    // valid while items are removed.
                    Shape result = paste[paste.Count];

                    // 删除多余的部分
                    for (int i = paste.Count - 1; i >= 1; i--)
                    {
                        paste[i].Delete();
                    }
                    
                    // 复原样式
                    result.Line.Visible = MsoTriState.msoTrue;
                    result.Line.Visible = MsoTriState.msoFalse;

                    #region 缩放字体大小
                    double fontScale = 1;
                    try
                    {
                        using (var fontFamily = new System.Drawing.FontFamily(shape.TextFrame.TextRange.Font.Name))
                        {
                            var lineSpacing = fontFamily.GetLineSpacing(System.Drawing.FontStyle.Regular); // 字体行间距的最小值
                            var emHeight = fontFamily.GetEmHeight(System.Drawing.FontStyle.Regular);    // 字体em高度
                            var fontAscent = fontFamily.GetCellAscent(System.Drawing.FontStyle.Regular);   // 字体ascent
                            var descent = fontFamily.GetCellDescent(System.Drawing.FontStyle.Regular); // 字体descent
                            // The scale is the ascent's share of the line spacing, in font design
                            // units; for example, an ascent of 1600 with a spacing of 2000 gives
                            // 0.8, so a 50-point-tall shape yields a 40-point result.
                            fontScale = fontAscent / (double)lineSpacing;
                        }
                    }
                    catch (Exception e)
                    {
                        // On failure the scale stays 1, so the result keeps the original shape's
                        // height.
                        Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to get shape font scale");
                    }
                    #endregion
          
                    // 偶尔出现位移情况
                    PositionHelper.RestoreRect(result, r);

                    // 进行字体大小校正，否则会引起问题
                    result.Height = (float) (shape.Height * fontScale);

                    // 删除原始位图
                    shape.Delete();

                    // The range is looked up by name so the caller can set its rotation.
                    return InvokeHelper.InvokeGetProperty<Shapes>((object)result.Parent, "Shapes", true).Range(result.Name);
                });
        }

        private static void AutoCropNew(Shape shape)
        {
            RetainOriginalShape(shape, () =>
            {
                Shapes shapes = InvokeHelper.InvokeGetProperty<Shapes>((object)shape.Parent, "Shapes", true);

                Rect r = PositionHelper.GetRect(shape);

                // A unique GUID name lets Range find the original shape among the slide's shapes.
                string guid = Guid.NewGuid().ToString();
                shape.Name = guid;
                shape.Select(MsoTriState.msoTrue);
                // The rectangle spans the saved bounds, so the intersection keeps only the part of
                // the shape that falls inside them.
                Shape freeform = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float) r.Left, (float) r.Top, (float) r.Width, (float) r.Height);
                string freeformId = freeform.Name;
                // Passing msoFalse adds the rectangle to the selection, so both shapes end up
                // selected.
                freeform.Select(MsoTriState.msoFalse);
                var temp = shapes.Range(new [] {guid, freeformId });
                var application = shape.Application;
                temp.MergeShapes(MsoMergeCmd.msoMergeIntersect, shape);
                // The merged output is read from the window's current selection.
                return application.ActiveWindow.Selection.ShapeRange;
            });
        }

        private static void RetainOriginalShape(Shape shape, Func<ShapeRange> crop)
        {
            // 保存原始状态
            float originalRotation = shape.Rotation;
            // Rotation is set to zero so that the bounds and the crop are taken on the unrotated
            // shape.
            shape.Rotation = 0f;
            ShapeRange result = crop();
            if (result == null)
            {
                return;
            }
            // Applies to every shape in the returned range; in the old path that is the cropped
            // result.
            result.Rotation = originalRotation;
        }
    }
}
