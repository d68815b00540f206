/*
 * Replaces a PowerPoint text shape with a drawn shape of its text. Versions later than PowerPoint
 * 2010 intersect the text with a rectangle through Merge Shapes, and older ones copy it and paste
 * it back as an enhanced metafile, keeping one piece of the ungrouped picture. Both paths run
 * inside RunUnrotated, which zeroes the shape's rotation first and reapplies it to whatever range
 * the conversion returns.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using FontFamily = System.Drawing.FontFamily;

namespace garriTra.Plugins.DesignTools.ProducerHelper
{
	internal static class TextToShapeConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ConvertToShape(Shape o)
		{
			if (VersionHelper.GetVersion(o.Application) > garriTra.Helpers.ApplicationHelper.Version.PowerPoint2010)
			{
				ConvertByMergeShapes(o);
			}
			else
			{
				ConvertByPasteMetafile(o);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ConvertByPasteMetafile(Shape o)
		{
			RunUnrotated(o, delegate
			{
				Shapes shapes = InvokeHelper.InvokeGetProperty<Shapes>(o.Parent, "Shapes", true);
				o.Line.Visible = MsoTriState.msoFalse;
				o.Fill.Visible = MsoTriState.msoFalse;
				// Zero margins, shape-to-fit auto-size and no wrapping shrink the box to the text,
				// so the pasted picture spans the text alone.
				o.TextFrame.MarginLeft = 0f;
				o.TextFrame.MarginRight = 0f;
				o.TextFrame.MarginTop = 0f;
				o.TextFrame.MarginBottom = 0f;
				o.TextFrame.AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
				o.TextFrame.WordWrap = MsoTriState.msoFalse;
				o.TextEffect.PresetShape = MsoPresetTextEffectShape.msoTextEffectShapePlainText;
				Rect rect = PositionHelper.GetRect(o);
				o.Copy();
				GroupShapes groupItems = shapes.PasteSpecial(PpPasteDataType.ppPasteEnhancedMetafile, MsoTriState.msoFalse, "", 0, "", MsoTriState.msoFalse).Ungroup().GroupItems;
				// With fewer than two items nothing is kept, and returning null leaves the source
				// shape in place with its rotation at zero.
				if (groupItems.Count < 2)
				{
					return null;
				}
				Shape shape = groupItems[groupItems.Count];
				// Deleting from the highest index downward keeps the lower indices valid while the
				// last item survives.
				for (int j = groupItems.Count - 1; j >= 1; j--)
				{
					groupItems[j].Delete();
				}
				shape.Line.Visible = MsoTriState.msoTrue;
				shape.Line.Visible = MsoTriState.msoFalse;
				// The cell ascent to line spacing ratio scales the height. For example, an ascent
				// of 1800 over a spacing of 2400 gives 0.75, so a 40-point box yields a 30-point
				// shape. If the font lookup throws, the ratio stays 1.
				double num = 1.0;
				try
				{
					using (FontFamily fontFamily = new FontFamily(o.TextFrame.TextRange.Font.Name))
					{
						int lineSpacing = fontFamily.GetLineSpacing(System.Drawing.FontStyle.Regular);
						fontFamily.GetEmHeight(System.Drawing.FontStyle.Regular);
						int cellAscent = fontFamily.GetCellAscent(System.Drawing.FontStyle.Regular);
						fontFamily.GetCellDescent(System.Drawing.FontStyle.Regular);
						num = (double)cellAscent / lineSpacing;
					}
				}
				catch (Exception ex)
				{
					MvvmCross.Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger>().LogError(ex, "fail to get shape font scale");
				}
				PositionHelper.RestoreRect(shape, rect);
				shape.Height = (float)((double)o.Height * num);
				o.Delete();
				return InvokeHelper.InvokeGetProperty<Shapes>(shape.Parent, "Shapes", true).Range(shape.Name);
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ConvertByMergeShapes(Shape o)
		{
			RunUnrotated(o, delegate
			{
				Shapes shapes = InvokeHelper.InvokeGetProperty<Shapes>(o.Parent, "Shapes", true);
				Rect rect = PositionHelper.GetRect(o);
				// A unique name lets the name-based Range below pick out this shape alone.
				string shapeName = Guid.NewGuid().ToString();
				o.Name = shapeName;
				o.Select(MsoTriState.msoTrue);
				Shape shape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)rect.Left, (float)rect.Top, (float)rect.Width, (float)rect.Height);
				string name = shape.Name;
				// Passing msoFalse adds the rectangle to the existing selection of o instead of
				// replacing it.
				shape.Select(MsoTriState.msoFalse);
				ShapeRange shapeRange = shapes.Range(new string[]
				{
					shapeName,
					name
				});
				var application = o.Application;
				shapeRange.MergeShapes(MsoMergeCmd.msoMergeIntersect, o);
				// The merged result is read back from the window selection after the merge.
				return application.ActiveWindow.Selection.ShapeRange;
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void RunUnrotated(Shape o, Func<ShapeRange> convert)
		{
			float rotation = o.Rotation;
			o.Rotation = 0f;
			ShapeRange shapeRange = convert();
			// A null result means nothing was converted, so the saved rotation is not reapplied.
			if (shapeRange == null)
			{
				return;
			}
			shapeRange.Rotation = rotation;
		}
	}
}
