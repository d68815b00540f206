/*
 * Walks every shape on a list of slides and passes each text-bearing part to the abstract
 * ApplyUniformTextFrame, which a subclass supplies. ApplyCommand calls Apply, which calls
 * ApplyToSlides on Slides; that routine runs ApplyUniformTextFrameOnAs per shape while reporting
 * progress and checking for cancellation between slides. ApplyUniformTextFrameOnAs recurses into
 * groups and picks chart, SmartArt, table or plain text handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;

namespace garriTra.Plugins.UniformTextFrame.Shared
{
    public abstract class UniformTextFrameViewModel : MetroFuncDialogModel    
    {

        private readonly ILogger _logger;
        private IMvxCommand _applyCommand;

        public UniformTextFrameViewModel(ILogger logger)
        {
            _logger = logger;
        }

        private List<Slide> _slides;
        public List<Slide> Slides
        {
            get => _slides;
            set => SetProperty(ref _slides, value);
        }

        /// <summary>
        /// The command is created on first access and reused; each run goes through Try, tagged
        /// with the command name.
        /// </summary>
        public IMvxCommand ApplyCommand => _applyCommand ??= new MvxAsyncCommand(async () =>
        {
            await this.Try(async () =>
            {
                await Apply();
            }, nameof(ApplyCommand));
        });


        /// <summary>
        /// Callers pass TextFrame2 objects from chart areas, SmartArt nodes, table cells and plain
        /// shapes, and ApplyToSlide passes whole Shape objects, so overrides must accept either.
        /// </summary>
        public abstract void ApplyUniformTextFrame(object textFrame);

        private void ApplyToSlide(Shape eachShape)
        {
            if (eachShape.Type == MsoShapeType.msoGroup)
            {
                foreach (var childShape in eachShape.GroupItems.OfType<Shape>())
                {
                    ApplyUniformTextFrame(childShape);
                }
            }
            else
            {
                ApplyUniformTextFrame(eachShape);
            }
        }

        /// <summary>
        /// The branch order decides which handling a shape gets, so a chart that also has a text
        /// frame is treated only as a chart. A failure on one shape is logged and skipped, letting
        /// the remaining shapes proceed.
        /// </summary>
        private void ApplyUniformTextFrameOnAs(Shape shape)
        {
            try
            {
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    foreach (var childShape in shape.GroupItems.OfType<Shape>())
                    {
                        ApplyUniformTextFrameOnAs(childShape);
                    }
                }
                else if (shape.HasChart == MsoTriState.msoTrue || shape.Type == MsoShapeType.msoChart)
                {
                    ApplyUniformTextFrame(shape.Chart.ChartArea.Format.TextFrame2);
                }
                else if ((Application?.GetOfficeVersion() > OfficeVersion.Office2007 &&
                          shape.HasSmartArt == MsoTriState.msoTrue) || shape.Type == MsoShapeType.msoSmartArt)
                {
                    foreach (Microsoft.Office.Core.SmartArtNode node in shape.SmartArt.AllNodes)
                    {
                        ApplyUniformTextFrame(node.TextFrame2);
                    }
                }
                else if (shape.HasTable == MsoTriState.msoTrue || shape.Type == MsoShapeType.msoTable)
                {
                    foreach (Row iRow in shape.Table.Rows)
                    {
                        foreach (Cell iCell in iRow.Cells)
                        {
                            ApplyUniformTextFrame(iCell.Shape.TextFrame2);
                        }
                    }
                }
                else
                {
                    if (shape.HasTextFrame == MsoTriState.msoTrue)
                    {
                        var textFrame2 = shape.TextFrame2;
                        ApplyUniformTextFrame(textFrame2);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"ApplyUniformTextFrameOnAs");
            }
        }

        /// <summary>
        /// Virtual so a subclass can choose a different slide list than Slides.
        /// </summary>
        public  virtual async Task Apply()
        {
            await ApplyToSlides(Slides);
        }

        public async Task ApplyToSlides(List<Slide> slidesList)
        {
            await this.Try(async controller =>
            {
                // This opens one undo entry before any edits, so the whole run is undone as one
                // step.
                Application?.StartNewUndoEntry();

                controller.SetIndeterminate(true);
                // A null list still leaves the undo entry open and progress indeterminate, but
                // changes nothing.
                if (slidesList == null) return;
                for (int i = 0; i < slidesList.Count; i++)
                {
                    // Cancellation is checked only before each slide, so a started slide is always
                    // finished.
                    if (controller.IsCanceled)
                        break;
                    // The shapes are copied into a list first, so the loop does not run over the
                    // live collection while shapes are edited.
                    foreach (var shape in slidesList[i].Shapes.OfType<Shape>().ToList())
                    {
                        ApplyUniformTextFrameOnAs(shape);
                    }

                    // The 1d forces floating-point division: with 4 slides, finishing the second
                    // (i = 1) reports 0.5 rather than 0.
                    controller.SetProgress((i + 1d) / slidesList.Count);
                    await Task.Delay(1);
                }
            }, nameof(ApplyToSlides));
        }
    }
}
