/*
 * Reads facts about the PowerPoint presentation that is active in the add-in's application: its
 * name, its slide width and height, and one converted entry per slide. Each public method passes
 * the incoming message and an async delegate to NativeHelper.Try, and returns whatever that call
 * returns. The delegates finish synchronously through Task.FromResult and wrap their values in
 * anonymous objects with lower-case property names.
 */
using garriTra.Models.Plugin;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.SlideHelper;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra
{
    public class NativeActivePresentation
    {
        private readonly IAddin addin;
        private readonly NativeActivePresentationSlides slides;
        public NativeActivePresentation(IAddin addin)
        {
            this.addin = addin;
            // The slides helper is built once, through the add-in's container, and the same
            // instance is returned by Slides on every call.
            this.slides = addin.IoCConstruct<NativeActivePresentationSlides>();
        }

        public NativeActivePresentationSlides Slides
        {
            get
            {
                return this.slides;
            }
        }

        public object GetName(INative.Message config)
        {
            return NativeHelper.Try<object>(config, async () =>
            {
                var name = this.addin.App.ActivePresentation.Name;

                return await Task.FromResult(new
                {
                    name = name
                });
            });
        }

        public object GetSlideSize(INative.Message config)
        {
            return NativeHelper.Try<object>(config, async () =>
            {
                var size = this.addin.App.ActivePresentation.GetSlideSize();
                return await Task.FromResult(new
                {
                    width = size.Width,
                    height = size.Height
                });
            });
        }

        public object GetSlides(INative.Message config)
        {
            return NativeHelper.Try<object>(config, async () =>
            {
                // This is an explicit cast, so App must be an interop Application at run time.
                var pptapp = (Application)this.addin.App;
                var presentation = pptapp.ActivePresentation;
                // With no active presentation, the slides property is null rather than an empty
                // list; OfType keeps only the items that are Slide.
                var list = presentation == null
                    ? null
                    : presentation.Slides.OfType<Slide>().Select(Native.ToSlideResult).ToList();

                return await Task.FromResult(new
                {
                    slides = list
                });
            });
        }
    }
}
