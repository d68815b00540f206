/*
 * Walks the shapes on a list of PowerPoint slides and passes each text frame it finds to the
 * abstract ApplyUniformTextFrame, which subclasses implement. ApplyCommand runs Apply, which
 * passes the Slides property to ApplyToSlides. ApplyToSlides opens one undo entry, reports
 * progress slide by slide and honours cancellation. Each shape goes through ApplyToShape, which
 * expands groups into their items, and then through ApplyTextFrameToShape, which chooses the right
 * frame or frames.
 */
using garriTra.Helpers.ApplicationHelper;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Properties;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra.Plugins.UniformTextFrame.Shared
{
    public abstract class UniformTextFrameViewModel : MetroFuncDialogModel
    {
        List<Slide> slides;
        public List<Slide> Slides { get => slides; set => SetProperty(ref slides, value); }

        private IMvxCommand applyCommand;

        public IMvxCommand ApplyCommand
        {
            // The command is created on first access and then reused.
            get => applyCommand ?? (applyCommand = new MvxAsyncCommand(async () =>
            {
                await MetroMvxViewModelHelper.Try(this, Apply, "fail to apply text frame");
            }));
        }
        public virtual async Task Apply()
        {
            var slides = Slides;
            await ApplyToSlides(slides);
        }
        public async Task ApplyToSlides(List<Slide> slidesList)
        {
            await MetroMvxViewModelHelper.Try(this, async controller =>
            {
                controller.SetTitle(Resources.Applying);
                controller.SetMessage(Resources.PleaseBePatient);
                UndoHelper.NewUndoEntry(Application);
                controller.SetCancelable(true);
                // Cancellation is checked only before each slide, so a slide that has started is
                // finished.
                for (int i = 0; i < slidesList.Count; i++)
                {
                    if (controller.IsCanceled) break;
                    // The shapes are copied into a list before any of them is changed.
                    foreach (var o in slidesList[i].Shapes.OfType<Shape>().ToList()) ApplyToShape(o);
                    // The multiplication by 1.0 forces floating-point division; with 4 slides, the
                    // second finished slide reports 2 * 1.0 / 4 = 0.5.
                    controller.SetProgress((i + 1) * 1.0 / slidesList.Count);
                    await Task.Delay(1);
                }

            }, "fail to uniform text");
        }

        private void ApplyToShape(Shape o)
        {
            if (o.Type == MsoShapeType.msoGroup)
            {
                var shapes = o.GroupItems.OfType<Shape>();
                foreach (var item in shapes)
                {
                    ApplyTextFrameToShape(item);
                }
            }
            else
            {
                ApplyTextFrameToShape(o);
            }
        }


        /// <summary>
        /// Each shape has its own Try, so a failure on one shape is reported for that shape and the
        /// loops go on.
        /// </summary>
        private async void ApplyTextFrameToShape(Shape shape)
        {

            await MetroMvxViewModelHelper.Try(this, () =>
            {
                // Only the first matching case applies, checked in this order: chart, SmartArt,
                // table, then plain text frame.
                if (shape.HasChart == Microsoft.Office.Core.MsoTriState.msoTrue || shape.Type == MsoShapeType.msoChart)
                {
                    ApplyUniformTextFrame(shape.Chart.ChartArea.Format.TextFrame2);
                }
                else
                if (Application.GetVersion() > garriTra.Helpers.ApplicationHelper.ThemeVersion.PowerPoint2007 && shape.HasSmartArt == Microsoft.Office.Core.MsoTriState.msoTrue || shape.Type == MsoShapeType.msoSmartArt)
                {
                    // Reached when the version is above 2007 and HasSmartArt is true, or when Type
                    // is msoSmartArt at any version, because && binds before ||.
                    foreach (SmartArtNode item in shape.SmartArt.AllNodes)
                    {
                        ApplyUniformTextFrame(item.TextFrame2);
                    }
                }
                else
                if (shape.HasTable == Microsoft.Office.Core.MsoTriState.msoTrue || shape.Type == MsoShapeType.msoTable)
                {
                    foreach (Row item in shape.Table.Rows)
                    {
                        foreach (Cell cell in item.Cells)
                        {
                            ApplyUniformTextFrame(cell.Shape.TextFrame2);
                        }
                    }
                }
                else
                if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    ApplyUniformTextFrame(shape.TextFrame2);
                }
                return Task.CompletedTask;
            }, "fail to apply text frame");
        }

        /// <summary>
        /// Receives a TextFrame2 from a chart area, SmartArt node, table cell or plain shape, typed
        /// as dynamic.
        /// </summary>
        public abstract void ApplyUniformTextFrame(dynamic textFrame);
    }
}
