/*
 * Collects the colours used by PowerPoint shapes as ColorFormatModel items, each tagged with a
 * ColorKind (Fill, Line or Text) and the ShapeModel it belongs to. Each source has two overloads,
 * one for PowerPoint interop objects and one for Office Core objects. Both overloads in each pair
 * follow the same rules. All methods except GetColorFormatsFromShape are lazy iterators, so
 * nothing is read from the COM objects until the caller enumerates. GetColorFormatsFromShape runs
 * the fill and line readers and gathers their results into a list.
 */
using garriTra.Plugins.UniformColor.Models;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Linq;

namespace garriTra.Plugins.UniformColor.Helpers
{

	public class ColorFormatsHelper
	{

		internal static IEnumerable<ColorFormatModel> GetColorFormatsFromFillFormat(Microsoft.Office.Interop.PowerPoint.FillFormat fillFormat, ShapeModel shape)
		{
			// Only msoTrue counts, so a hidden fill or one whose visibility reports mixed yields
			// nothing.
			if (fillFormat.Visible != Microsoft.Office.Core.MsoTriState.msoTrue)
			{
				yield break;
			}
			// A solid fill yields one item, a patterned fill yields two (fore and back), and a
			// gradient yields one item per stop. Any other fill type yields nothing.
			switch (fillFormat.Type)
			{
				case Microsoft.Office.Core.MsoFillType.msoFillSolid:
					yield return new ColorFormatModel(fillFormat.ForeColor, ColorKind.Fill, shape);
					break;
				case Microsoft.Office.Core.MsoFillType.msoFillPatterned:
					yield return new ColorFormatModel(fillFormat.ForeColor, ColorKind.Fill, shape);
					yield return new ColorFormatModel(fillFormat.BackColor, ColorKind.Fill, shape);
					break;
				case Microsoft.Office.Core.MsoFillType.msoFillGradient:
					// OfType casts the untyped COM collection and skips any entry that is not a
					// GradientStop.
					foreach (Microsoft.Office.Core.GradientStop stop in ((System.Collections.IEnumerable)fillFormat.GradientStops).OfType<Microsoft.Office.Core.GradientStop>())
					{
						yield return new ColorFormatModel(stop.Color, ColorKind.Fill, shape);
					}
					break;
			}
		}

		/// <summary>
		/// Same rules as the PowerPoint overload above, applied to the Office Core fill object.
		/// </summary>
		internal static IEnumerable<ColorFormatModel> GetColorFormatsFromFillFormat(Microsoft.Office.Core.FillFormat fillFormat, ShapeModel shape)
		{
			if (fillFormat.Visible != Microsoft.Office.Core.MsoTriState.msoTrue)
			{
				yield break;
			}
			switch (fillFormat.Type)
			{
				case Microsoft.Office.Core.MsoFillType.msoFillSolid:
					yield return new ColorFormatModel(fillFormat.ForeColor, ColorKind.Fill, shape);
					break;
				case Microsoft.Office.Core.MsoFillType.msoFillPatterned:
					yield return new ColorFormatModel(fillFormat.ForeColor, ColorKind.Fill, shape);
					yield return new ColorFormatModel(fillFormat.BackColor, ColorKind.Fill, shape);
					break;
				case Microsoft.Office.Core.MsoFillType.msoFillGradient:
					foreach (Microsoft.Office.Core.GradientStop stop in ((System.Collections.IEnumerable)fillFormat.GradientStops).OfType<Microsoft.Office.Core.GradientStop>())
					{
						yield return new ColorFormatModel(stop.Color, ColorKind.Fill, shape);
					}
					break;
			}
		}

		internal static IEnumerable<ColorFormatModel> GetColorFormatsFromLineFormat(Microsoft.Office.Interop.PowerPoint.LineFormat line, ShapeModel shape)
		{
			if (line.Visible != Microsoft.Office.Core.MsoTriState.msoTrue)
			{
				yield break;
			}
			// A line whose colour reports mixed has no single colour to record, so it yields
			// nothing.
			if (line.ForeColor.Type == Microsoft.Office.Core.MsoColorType.msoColorTypeMixed)
			{
				yield break;
			}
			yield return new ColorFormatModel(line.ForeColor, ColorKind.Line, shape);
		}

		internal static IEnumerable<ColorFormatModel> GetColorFormatsFromLineFormat(Microsoft.Office.Core.LineFormat line, ShapeModel shape)
		{
			if (line.Visible != Microsoft.Office.Core.MsoTriState.msoTrue)
			{
				yield break;
			}
			if (line.ForeColor.Type == Microsoft.Office.Core.MsoColorType.msoColorTypeMixed)
			{
				yield break;
			}
			yield return new ColorFormatModel(line.ForeColor, ColorKind.Line, shape);
		}

		public static IEnumerable<ColorFormatModel> GetColorFormatsFromTextFrame(TextFrame textFrame, ShapeModel shape)
		{
			if (textFrame.HasText != Microsoft.Office.Core.MsoTriState.msoTrue)
			{
				yield break;
			}
			TextRange textRange = textFrame.TextRange;
			// Characters with differing colours make the whole range report mixed, so each
			// character is yielded on its own. For example, three characters in two colours yield
			// three items, not two.
			if (textFrame.TextRange.Font.Color.Type == Microsoft.Office.Core.MsoColorType.msoColorTypeMixed)
			{
				foreach (TextRange character in ((System.Collections.IEnumerable)textRange.Characters(-1, -1)).OfType<TextRange>())
				{
					yield return new ColorFormatModel(character.Font.Color, ColorKind.Text, shape);
				}
				// Stops here so the range's mixed colour is not also yielded after the
				// per-character items.
				yield break;
			}
			yield return new ColorFormatModel(textRange.Font.Color, ColorKind.Text, shape);
		}

		public static IEnumerable<ColorFormatModel> GetColorFormatsFromTextFrame(Microsoft.Office.Core.TextFrame2 textFrame, ShapeModel shape)
		{
			if (textFrame.HasText != Microsoft.Office.Core.MsoTriState.msoTrue)
			{
				yield break;
			}
			Microsoft.Office.Core.TextRange2 textRange = textFrame.TextRange;
			Microsoft.Office.Core.FillFormat fill = textRange.Font.Fill;
			// A mixed font fill is split per character, and each character yields its fore and
			// back colours, so four characters yield eight items.
			if (fill.Type == Microsoft.Office.Core.MsoFillType.msoFillMixed)
			{
				foreach (Microsoft.Office.Core.TextRange2 character in ((System.Collections.IEnumerable)textRange.get_Characters(-1, -1)).OfType<Microsoft.Office.Core.TextRange2>())
				{
					Microsoft.Office.Core.FillFormat characterFill = character.Font.Fill;
					yield return new ColorFormatModel(characterFill.ForeColor, ColorKind.Text, shape);
					yield return new ColorFormatModel(characterFill.BackColor, ColorKind.Text, shape);
				}
				yield break;
			}
			// A uniform fill yields both its fore and back colours whatever the fill type.
			yield return new ColorFormatModel(fill.ForeColor, ColorKind.Text, shape);
			yield return new ColorFormatModel(fill.BackColor, ColorKind.Text, shape);
		}

		public static IEnumerable<ColorFormatModel> GetColorFormatsFromShape(Shape instance, ShapeModel shape)
		{
			// AddRange enumerates the lazy iterators inside each try block, so COM errors raised
			// while reading are swallowed there. Items added before a failure stay in the list.
			List<ColorFormatModel> colorFormats = new List<ColorFormatModel>();
			try
			{
				colorFormats.AddRange(GetColorFormatsFromFillFormat(instance.Fill, shape));
			}
			catch (System.Exception) { }
			try
			{
				// This call has its own try block, so a failing fill still lets the line colours
				// be collected. Text colours are not gathered by this method.
				colorFormats.AddRange(GetColorFormatsFromLineFormat(instance.Line, shape));
			}
			catch (System.Exception) { }
			return colorFormats;
		}

		public ColorFormatsHelper()
		{
		}

	}

}
