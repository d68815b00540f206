/*
 * Rotates or flips the shapes selected in the add-in's active PowerPoint window; each message is
 * turned into a config record through NativeHelper.Try, and the shape change runs inside
 * Application.Invoke.
 */
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using garriTra.Models.Plugin;

namespace garriTra.Plugins.DesignTools
{
    public class NativeRotation : INativeDesignTools
    {
        private readonly IAddin _addin;

        public NativeRotation(IAddin addin)
        {
            _addin = addin;
        }

        public record RotateConfig(float Rotation);

        public record FlipConfig(MsoFlipCmd MsoFlipCmd);

        public object? Rotate(INative.Message config) => NativeHelper.Try<RotateConfig>(config, RotateAsync);

        public async Task RotateAsync(RotateConfig config)
        {
            await _addin.Application.Invoke(() =>
            {
                var range = _addin.Application.ActiveWindow.Selection.ShapeRange;
                if (range is null) return;
                // IncrementRotation adds the angle to each shape's current rotation, so 15 applied
                // to a shape at 30 degrees gives 45.
                range.IncrementRotation(config.Rotation);
            });
        }

        public object? Flip(INative.Message config) => NativeHelper.Try<FlipConfig>(config, FlipAsync);

        public async Task FlipAsync(FlipConfig config)
        {
            await _addin.Application.Invoke(() =>
            {
                var range = _addin.Application.ActiveWindow.Selection.ShapeRange;
                if (range is null) return;
                // The MsoFlipCmd value chooses a horizontal or a vertical flip.
                range.Flip(config.MsoFlipCmd);
            });
        }
    }
}
