/*
 * Splits selected PowerPoint text shapes into one shape per paragraph or per non-blank character,
 * and combines selected text shapes into a single textbox. The two message entry points unwrap
 * their config through NativeHelper.Try, and the work runs inside _addin.Application.Invoke.
 * Splitting duplicates the source once per piece, strips the copy down to that piece in
 * CloneShapeAt, lays the pieces out from the source's top-left corner, then deletes the source.
 * Combining sizes a new textbox from the selection, copies each shape's text into it through
 * MergeTextInto, deletes the sources and selects the result.
 */
#nullable enable
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models.Split;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vanara.Extensions.Reflection;
using MCOCore = Microsoft.Office.Core;

namespace garriTra.Plugins.DesignTools
{
	public class NativeSplit : INativeDesignTools
	{
		private readonly IAddin _addin;

		public NativeSplit(IAddin addin)
		{
			_addin = addin;
		}

		public record SplitShapesConfig(
			SplitKind SplitKind);

		public object? SplitShapes(INative.Message config)
			=> NativeHelper.Try<SplitShapesConfig>(config, SplitShapesAsync);

		public async Task SplitShapesAsync(SplitShapesConfig config)
		{
			await _addin.Application.Invoke(() =>
			{
				DocumentWindow window = _addin.Application.ActiveWindow;

				// Only shapes whose text holds at least one piece are split: in character mode
				// that means more than one character of text, and otherwise more than one
				// paragraph.
				List<Shape> selectedShapes = window.Selection.ShapeRange
					.OfType<Shape>()
					.Where(a =>
						a.HasTextFrame == MCOCore.MsoTriState.msoTrue
						&& a.TextFrame.HasText == MCOCore.MsoTriState.msoTrue
						&& HasMultipleParagraphs(a, config))
					.ToList();

				foreach (Shape shape in selectedShapes)
				{
					float top = shape.Top;
					float left = shape.Left;
					TextRange textRange = shape.TextFrame.TextRange;
					// Paragraphs(-1, -1) returns every paragraph, and the indices used below are
					// 1-based, hence i + 1.
					int paragraphsCount = textRange.Paragraphs(-1, -1).Count;

					for (int i = 0; i < paragraphsCount; i++)
					{
						TextRange paragraph = textRange.Paragraphs(i + 1, 1);
						if (!string.IsNullOrWhiteSpace(paragraph.Text))
						{
							if (config.SplitKind == SplitKind.Character)
							{
								// Each paragraph's row of characters restarts at the source's left
								// edge, and the row is as tall as the paragraph's BoundHeight or
								// the tallest piece, whichever is larger.
								left = shape.Left;
								int charactersCount = paragraph.Characters(-1, -1).Count;
								float height = paragraph.BoundHeight;

								for (int j = 0; j < charactersCount; j++)
								{
									if (!string.IsNullOrWhiteSpace(paragraph.Characters(j + 1, 1).Text))
									{
										Shape newShape = CloneShapeAt(shape, i, j, left, top);
										// With no wrapping and shape-to-fit sizing, the clone's
										// width follows its single character, so characters 12 and
										// 15 wide placed from left 100 land at 100 and 112, and
										// the next one at 127.
										newShape.TextFrame.WordWrap = MCOCore.MsoTriState.msoFalse;
										newShape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
										left += newShape.Width;
										height = newShape.Height > height ? newShape.Height : height;
									}
								}

								top += height;
							}
							else
							{
								Shape newShape = CloneShapeAt(shape, i, null, left, top);
								// Forcing shape-to-fit and wrapping lets the clone's height follow
								// its own text, so the next paragraph is placed directly below it.
								if (shape.TextFrame.AutoSize != PpAutoSize.ppAutoSizeShapeToFitText)
									newShape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
								if (shape.TextFrame.WordWrap == MCOCore.MsoTriState.msoFalse)
									newShape.TextFrame.WordWrap = MCOCore.MsoTriState.msoTrue;
								top += newShape.Height;
							}
						}
					}

					// The source is deleted only after all of its pieces have been duplicated from
					// it.
					shape.Delete();
				}
			});
		}

		public object? CombineShapes(INative.Message config)
			=> NativeHelper.Try<SplitShapesConfig>(config, CombineShapesAsync);

		private void TrimTrailingText(Shape shape)
		{
			// Repeats until the text ends with neither a paragraph mark nor U+FFFD, removing the
			// last character each time; Characters(Length, 1) is that last character.
			while (shape.TextFrame.TextRange.Text.EndsWith("\r") || shape.TextFrame.TextRange.Text.EndsWith("\uFFFD"))
			{
				shape.TextFrame.TextRange.Characters(shape.TextFrame.TextRange.Text.Length, 1).Delete();
			}
		}


#pragma warning disable CA1822
		public async Task CombineShapesAsync(SplitShapesConfig config)
#pragma warning restore CA1822
		{
			await _addin.Application.Invoke(() =>
			{
				DocumentWindow window = _addin.Application.ActiveWindow;
				List<Shape> selectedShapes = window.Selection.ShapeRange
					.OfType<Shape>()
					.Where(a =>
						a.HasTextFrame == MCOCore.MsoTriState.msoTrue
						&& a.TextFrame.HasText == MCOCore.MsoTriState.msoTrue
						&& !string.IsNullOrWhiteSpace(a.TextFrame.TextRange.Text))
					.ToList();

				// Fewer than two shapes leave nothing to combine, and the selection is left as it
				// is.
				if (selectedShapes.Count < 2)
					return;

				float totalWidth, maxHeight;
				// Character pieces are treated as sitting side by side, so widths add up;
				// paragraph pieces are treated as stacked, so heights add up.
				if (config.SplitKind == SplitKind.Character)
				{
					totalWidth = selectedShapes.Sum(a => a.Width);
					maxHeight = selectedShapes.Max(a => a.Height);
				}
				else
				{
					totalWidth = selectedShapes.Max(a => a.Width);
					maxHeight = selectedShapes.Sum(a => a.Height);
				}

				Shape fristShape = selectedShapes.First();

				Shape newShape = window.View.Slide.GetPropertyValue<Shapes>("Shapes").AddTextbox(
					Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
					fristShape.Left, fristShape.Top,
					totalWidth, maxHeight);

				newShape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
				if (config.SplitKind == SplitKind.Character)
					newShape.TextFrame.WordWrap = MCOCore.MsoTriState.msoFalse;

				foreach (Shape shape in selectedShapes)
				{
					// In paragraph mode a paragraph mark is added between texts so each source
					// becomes its own paragraph.
					MergeTextInto(shape, newShape, config.SplitKind == SplitKind.Paragraph);
					shape.Delete();
				}
				newShape.Select();
			});
		}

		private bool HasMultipleParagraphs(Shape shape, SplitShapesConfig config)
		{
			TextRange textRange = shape.TextFrame.TextRange;

			if (config.SplitKind == SplitKind.Character)
			{
				return textRange.Text.Length > 1;
			}
			else if (textRange.Text.Contains("\uFFFD"))
			{
				for (int i = textRange.Text.Length; i > 1; i--)
				{
					if (textRange.Characters(i, 1).Text == "\uFFFD" && textRange.Characters(i - 1, 1).Text == "\r")
					{
						textRange.Characters(i, 1).Text = "\uFFFD";
					}
				}
			}
			// Paragraph mode qualifies a shape only if it has two or more paragraphs.
			return textRange.Paragraphs(-1, -1).Count > 1;
		}

		private Shape CloneShapeAt(Shape source, int paragraphIndex, int? characterIndex, float left, float top)
		{

			// Duplicate returns a range whose first item, index 1, is the new copy.
			Shape newShape = source.Duplicate()[1];
			newShape.Left = left;
			newShape.Top = top;
			int paragraphsCount = newShape.TextFrame.TextRange.Paragraphs(-1, -1).Count;

			// Deletes the paragraphs before the kept one, then everything after it; for
			// paragraphIndex 2 of 5, paragraphs 1 and 2 go first, then 5 - 2 - 1 = 2 paragraphs
			// from the second position, leaving only the original third.
			if (paragraphIndex > 0)
				newShape.TextFrame.TextRange.Paragraphs(1, paragraphIndex).Delete();

			if (paragraphIndex < paragraphsCount - 1)
				newShape.TextFrame.TextRange.Paragraphs(2, paragraphsCount - paragraphIndex - 1).Delete();

			if (characterIndex is not null)
			{
				// The same trimming is applied within the kept paragraph to keep a single
				// character.
				int charactersCount = newShape.TextFrame.TextRange.Characters(-1, -1).Count;
				if (characterIndex > 0)
					newShape.TextFrame.TextRange.Characters(1, characterIndex.Value).Delete();
				if (characterIndex < charactersCount - 1)
					newShape.TextFrame.TextRange.Characters(2, charactersCount - characterIndex.Value - 1).Delete();
			}

			// Removes the paragraph mark the kept piece can still end with.
			TrimTrailingText(newShape);
			return newShape;
		}

		private void MergeTextInto(Shape from, Shape to, bool isAppendNewLine = false)
		{
			TextRange newTextRange = @from.TextFrame.TextRange;
			var newText = newTextRange.Text;
			TextRange newTargetTextRange = to.TextFrame.TextRange;
			if (isAppendNewLine)
			{
				var existsText = newTargetTextRange.Text;
				if (existsText != null && existsText.Length > 0 && !newTargetTextRange.Text.EndsWith("\r"))
				{
					newTargetTextRange.InsertAfter("\r");
				}
			}

			// Copying and pasting over the range just inserted carries the source's formatting,
			// and it replaces whatever the clipboard held.
			newTextRange.Copy();
			newTargetTextRange.InsertAfter(newText).Paste();
			TrimTrailingText(to);
		}
	}
}
