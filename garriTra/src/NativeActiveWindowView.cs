/*
 * Exposes PowerPoint active-window view operations (reading zoom, jumping to a slide, describing
 * the current slide) to incoming messages. Each method hands NativeHelper.Try the message and a
 * delegate returning a Task, with results wrapped in Result<T>.
 */
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using static garriTra.Native;

namespace garriTra
{
    public class NativeActiveWindowView
    {
        private readonly IAddin Addin;

        public NativeActiveWindowView(IAddin addin)
        {
            Addin = addin;
        }

        public object GetZoom(INative.Message config)
        {
            return NativeHelper.Try<object?>(config, () =>
            {
                // Unlike GetSlide, this does not first check that the presentation has an open
                // window.
                var zoom = Addin.Application!.ActiveWindow!.View.Zoom;
                return Task.FromResult<object?>(new Result<int>(zoom));
            });
        }

        public object GotoSlide(INative.Message config)
        {
            return NativeHelper.Try<GotoSlideConfig>(config, a =>
            {
                Addin.Application!.ActiveWindow!.View.GotoSlide(a.Index);
                return Task.CompletedTask;
            });
        }

        public object GetSlide(INative.Message message)
        {
            return NativeHelper.Try<object?>(message, () =>
            {
                var app = Addin.Application!;
                // With no windows, this raises a named error before ActiveWindow is touched.
                if (app.ActivePresentation!.Windows.Count == 0)
                {
                    throw new System.Exception("Cannot find active window");
                }

                // View.Slide is only accepted when it is a Slide.
                if (app.ActiveWindow!.View.Slide is not Slide slide)
                {
                    throw new System.Exception("Cannot find active slide");
                }

                return Task.FromResult<object?>(new Result<SlideResult>(ToSlideResult(slide)));
            });
        }

        /// <summary>
        /// Decoded from the message by Try&lt;GotoSlideConfig&gt;; Index goes to GotoSlide
        /// unchanged.
        /// </summary>
        public record GotoSlideConfig(int Index);
    }
}
