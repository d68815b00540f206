/*
 * Moves the shapes selected in PowerPoint according to a chosen position mode. Position unpacks an
 * incoming message into a PositionConfig through NativeHelper.Try and hands it to PositionAsync,
 * which does all its work inside the application's Invoke callback. Guides are switched on first.
 * If the presentation has exactly two guides, horizontal then vertical, they are replaced with a
 * fixed set, which is also written to each design's slide master while custom layout guides are
 * cleared. PositionShapesManager then takes lines from the current slide and applies the mode to
 * the selected shape range.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Models.Plugin;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Design = Microsoft.Office.Interop.PowerPoint.Design;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using garriTra.Plugins.DesignTools.Models.Position;
using static Microsoft.Office.Core.MsoTriState;

namespace garriTra.Plugins.DesignTools
{
    public class NativePosition : INativeDesignTools
    {
        /// <summary>
        /// Supplies the PowerPoint Application that every step in PositionAsync reads.
        /// </summary>
        private readonly IAddin _addin;

        public NativePosition(IAddin addin)
        {
            _addin = addin;
        }

        /// <summary>
        /// Returns whatever NativeHelper.Try produces after running PositionAsync with the config
        /// taken from the message.
        /// </summary>
        public object Position(INative.Message config)
        {
            return NativeHelper.Try<PositionConfig>(config, PositionAsync);
        }

        public async Task PositionAsync(PositionConfig config)
        {
            await this._addin.Application.Invoke(() =>
            {
                this._addin.Application.DisplayGuides = msoTrue;
                var pres = this._addin.Application.ActivePresentation;
                var presentationGuides = pres.Guides;
                // Guides are indexed from 1, so this matches only a guide pair with the horizontal
                // guide first; any other count or order leaves all guides untouched.
                if (presentationGuides.Count == 2 && presentationGuides[1].Orientation == PpGuideOrientation.ppHorizontalGuide && presentationGuides[2].Orientation == PpGuideOrientation.ppVerticalGuide)
                {
                    // The same entries appear twice in this list, and the whole list goes both to
                    // the presentation and to each slide master.
                    var pos = new List<Tuple<PpGuideOrientation, double>>()
                    {
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppVerticalGuide, 52.8f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppVerticalGuide, 907.2f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 81f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 89.1f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 491.4f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 483.3f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppVerticalGuide, 52.8f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppVerticalGuide, 907.2f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 81f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 89.1f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 491.4f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 483.3f)
                    };
                    // Clearing first means Init starts from an empty collection rather than adding
                    // to the two matched guides.
                    presentationGuides.Clear();
                    presentationGuides.Init(pos);
                    foreach (var d in pres.Designs.OfType<Design>())
                    {
                        d.SlideMaster.Guides.Clear();
                        d.SlideMaster.Guides.Init(pos);
                        foreach (var l in d.SlideMaster.CustomLayouts.OfType<CustomLayout>())
                        {
                            // Layouts get their guides cleared but not refilled, unlike their
                            // slide master.
                            l.Guides.Clear();
                        }
                    }
                }

                var fix = new PositionShapesManager();
                var activeWindow = this._addin.Application.ActiveWindow;
                // The lines are read only when a window is open; Apply is still called and reads
                // ActiveWindow again without a null check.
                if (activeWindow != null)
                {
                    // The slide is passed untyped, exactly as View.Slide returns it.
                    object slide = activeWindow.View.Slide;
                    fix.SetLines(this._addin.Application.ActivePresentation, slide);
                }
                fix.Apply(this._addin.Application.ActiveWindow.Selection.ShapeRange, config.PositionMode);
            }, "PositionAsync");
        }

        /// <summary>
        /// Carries only the mode that Apply uses for the selected shapes.
        /// </summary>
        public record PositionConfig(PositionMode PositionMode);
    }
}
