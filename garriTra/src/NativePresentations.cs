/*
 * Opens a presentation in the add-in's PowerPoint application: the message goes to
 * NativeHelper.Try typed as PresentationOpenConfig, and the callback opens the file and returns a
 * completed Unit task.
 */
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using garriTra.Models.Plugin;
using MediatR;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra
{
    public sealed class NativePresentations
    {
        private readonly IAddin _addin;

        public NativePresentations(IAddin addin)
        {
            _addin = addin;
        }

        public object Open(INative.Message config)
        {
            return NativeHelper.Try<PresentationOpenConfig>(config, a =>
            {
                // Each flag becomes msoTrue or msoFalse, since Presentations.Open takes
                // MsoTriState values rather than booleans.
                _addin.Application.Presentations.Open(a.FilePath, a.ReadOnly ? MsoTriState.msoTrue : MsoTriState.msoFalse, a.Untitled ? MsoTriState.msoTrue : MsoTriState.msoFalse, a.WithWindow ? MsoTriState.msoTrue : MsoTriState.msoFalse);

                return Unit.Task;
            });
        }

        /// <summary>
        /// Only FilePath is required; omitted flags open the file writable, titled and in a window.
        /// </summary>
        public record PresentationOpenConfig(string FilePath, bool ReadOnly = false, bool Untitled = false, bool WithWindow = true);
    }
}
