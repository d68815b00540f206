/*
 * Sets text-frame margins on each shape in the active PowerPoint window's selection. SetMargins
 * passes the incoming message and SetMarginsAsync to NativeHelper.Try. SetMarginsAsync runs its
 * loop inside addin.PowerpointApp.Invoke and hands each selected shape to ApplyShapeMargins, which
 * writes only the sides it is given.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using garriTra.Models.Plugin;

namespace garriTra.Plugins.DesignTools
{
    public class NativeMargin : INativeDesignTools
    {
        private readonly IAddin addin;

        public NativeMargin(IAddin addin)
        {
            this.addin = addin;
        }

        /// <summary>
        /// Try To Set Margins
        /// </summary>
        public object SetMargins(INative.Message config) 
            => NativeHelper.Try<ShapeMarginsConfig>(config, SetMarginsAsync);

        public async Task SetMarginsAsync(ShapeMarginsConfig config)
        {
            await addin.PowerpointApp.Invoke(() =>
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in addin.PowerpointApp.ActiveWindow?.Selection?.ShapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>())
                {
                    // ShapeMarginsConfig holds non-nullable doubles, so all four sides are passed
                    // and set on every shape. For example, Left = 7.2 sets MarginLeft to 7.2f.
                    ApplyShapeMargins(shape, config.Left, config.Top, config.Right, config.Bottom);
                }
            });
        }
        
        /// <summary>
        /// A null argument leaves that side's current margin unchanged, which lets other callers
        /// change a single side. Each value given is cast from double to float for TextFrame2.
        /// </summary>
        internal static void ApplyShapeMargins(Microsoft.Office.Interop.PowerPoint.Shape shape, double? left = null, double? top = null, double? right = null, double? bottom = null)
        {
            // Shapes without a text frame are returned from unchanged, so the loop moves on to the
            // next selected shape.
            if (shape.HasTextFrame != MsoTriState.msoTrue) return;
            if (left!=null) shape.TextFrame2.MarginLeft = (float)left;
            if (top != null) shape.TextFrame2.MarginTop = (float)top;
            if (right != null) shape.TextFrame2.MarginRight = (float)right;
            if (bottom != null) shape.TextFrame2.MarginBottom = (float)bottom;
        }
        /// <summary>
        /// The values are written to TextFrame2 as given, with no range check here.
        /// </summary>
        public record ShapeMarginsConfig(double Left, double Top, double Right, double Bottom);

    }
}
