/*
 * Aligns or distributes the shapes in the active window's current selection through Office's
 * ShapeRange commands. Each message entry point passes its message to Try with the matching config
 * record type and async handler, and each handler runs its shape call inside the add-in
 * application's Invoke.
 */
using garriTra.Models.Plugin;
using Microsoft.Office.Core;
using System;
using System.Threading.Tasks;


namespace garriTra.Plugins.DesignTools
{
    public class NativeAlignment : INativeDesignTools
    {
        private readonly IAddin addin;

        public NativeAlignment(IAddin addin)
        {
            this.addin = addin;
        }

        public object Align(INative.Message config)
        {
            return config.Try<AlignmentConfig>(AlignAsync);
        }

        public async Task AlignAsync(AlignmentConfig config)
        {
            await addin.Application.Invoke(() =>
            {
                var selection = addin.Application.ActiveWindow.Selection;

                // The bool is mapped to MsoTriState because the Office call takes a tri-state
                // value; true places shapes relative to the slide or page, false relative to one
                // another.
                selection.ShapeRange.Align(config.AlignCmd, config.RelativeTo switch
                {
                    true => MsoTriState.msoTrue,
                    false => MsoTriState.msoFalse,
                });
            });
        }

        public object Distribute(INative.Message config)
        {
            return config.Try<DistributeConfig>(DistributeAsync);
        }

        public async Task DistributeAsync(DistributeConfig config)
        {
            await addin.Application.Invoke(() =>
            {
                var selection = addin.Application.ActiveWindow.Selection;

                // Same mapping as in AlignAsync; with false, spacing is spread between the
                // outermost selected shapes.
                selection.ShapeRange.Distribute(config.DistributeCmd, config.RelativeTo switch
                {
                    true => MsoTriState.msoTrue,
                    false => MsoTriState.msoFalse,
                });
            });
        }

        /// <summary>
        /// Payload records for Try; RelativeTo feeds the tri-state switch in each handler.
        /// </summary>
        public record AlignmentConfig(MsoAlignCmd AlignCmd, bool RelativeTo);
        public record DistributeConfig(MsoDistributeCmd DistributeCmd, bool RelativeTo);
    }
}
