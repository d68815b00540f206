/*
 * Applies formatting to the shapes selected in the active PowerPoint window, either fitting auto
 * shapes to their text or deleting their text. Each public entry point passes its INative.Message
 * and the matching async method to NativeHelper.Try. The async methods do the selection loop on a
 * thread-pool task through Task.Run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers;

using static garriTra.Models.Plugin.NativeHelper;

using garriTra.Models.Plugin;
using System.Dynamic;

namespace garriTra.Plugins.DesignTools
{
    public class NativeShapeFormat : INativeDesignTools
    {
        /// <summary>
        /// Its PpApp property is the way into the running PowerPoint application and its selection.
        /// </summary>
        private readonly IAddin _addin;

        public NativeShapeFormat(
            IAddin addin
        )
        {
            _addin = addin;
        }

        public object ShapeAutoSize(INative.Message config)
        {
            // The type argument names the config record that ShapeAutoSizeAsync takes.
            return NativeHelper.Try<ShapeAutoSizeConfig>(config, ShapeAutoSizeAsync);
        }

        public async Task ShapeAutoSizeAsync(ShapeAutoSizeConfig config)
        {
            await Task.Run(() =>
            {
                foreach (var item in _addin.PpApp.ActiveWindow.Selection.ShapeRange.OfType<Shape>())
                {
                    // Only auto shapes are resized, so other shape types, such as text boxes or
                    // pictures, keep their size.
                    if (item.Type == MsoShapeType.msoAutoShape)
                    {
                        item.TextFrame2.AutoSize = MsoAutoSize.msoAutoSizeShapeToFitText;
                    }
                }
            });
        }

        /// <summary>
        /// https://learn.microsoft.com/en-us/office/vba/api/microsoft.office.interop.powerpoint._shape.textframe2
        /// </summary>
        /// <param name="MsoAutoSizeType"></param>
        /// <param name="WordWrap"></param>
        public record ShapeAutoSizeConfig(MsoAutoSize? MsoAutoSizeType, bool? WordWrap);

        public object ClearText(INative.Message config)
        {
            // No type argument is given, matching ClearTextAsync, which takes no parameters.
            return NativeHelper.Try(config, ClearTextAsync);
        }

        public async Task ClearTextAsync()
        {
            await Task.Run(() =>
            {
                foreach (var item in _addin.PpApp.ActiveWindow.Selection.ShapeRange.OfType<Shape>())
                {
                    // Shapes without a text frame are skipped.
                    if (item.HasTextFrame == MsoTriState.msoTrue)
                    {
                        item.TextFrame.TextRange.Delete();
                    }
                }
            });
        }
    }
}
