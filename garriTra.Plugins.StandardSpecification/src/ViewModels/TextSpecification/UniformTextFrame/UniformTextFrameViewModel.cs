/*
 * Walks the shapes on a set of PowerPoint slides under a cancellable progress dialog and passes
 * each text frame it finds to an overridable hook. The apply command calls Apply, which reads the
 * Slides property and starts an asynchronous loop over the slides and their shapes. Group shapes
 * are searched recursively. Charts, SmartArt, tables and plain text shapes each yield one or more
 * TextFrame2 objects, which go to ApplyUniformTextframe. The base hook is empty, so derived
 * classes supply the formatting. Shape, slide, node, cell and row COM objects are released as each
 * is finished.
 */
namespace garriTra.Plugins.StandardSpecification.ViewModels.TextSpecification.UniformTextFrame
{
    #region using...

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using GalaSoft.MvvmLight.Command;
    using garriTra.Controls.Models;
    using garriTra.Logger;
    using MahApps.Metro.Controls.Dialogs;
    using garriTra.Controls.Helpers.DialogCoordinatorHelper;
    using garriTra.Controls.Properties;

    #endregion

    /// <summary>
    /// The uniform text frame view model
    /// </summary>
    public abstract partial class UniformTextFrameViewModel : MetroFuncWindowModel
    {
        #region Properties

        /// <summary>
        /// Gets the apply command.
        /// </summary>
        public RelayCommand ApplyCommand
        {
            get
            {
                // The command is built on the first get and cached in _applyCommand, so every
                // later get returns the same instance.
                return _applyCommand
                    ?? (_applyCommand = new RelayCommand(
                    () =>
                    {
                        this.ExecuteApplyCommand();
                    }));
            }
        }

        /// <summary>
        /// Gets or sets the slides.
        /// </summary>
        public IEnumerable<Slide> Slides
        {
            get
            {
                return _slides;
            }
            set
            {
                Set(() => this.Slides, ref _slides, value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UniformTextFrameViewModel" /> class.
        /// </summary>
        protected UniformTextFrameViewModel() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UniformTextFrameViewModel" /> class.
        /// </summary>
        /// <param name="dialogCoordinator">The dialog coordinator.</param>
        protected UniformTextFrameViewModel(IDialogCoordinator dialogCoordinator = null)
            : base(dialogCoordinator)
        {

        }

        #endregion

        #region public methods

        /// <summary>
        /// Applies to the current slides.
        /// </summary>
        public virtual void Apply()
        {
            var slides = this.Slides;

            // ApplyToSlides is async void, so Apply returns before the slides are processed, and
            // callers can neither await it nor catch its exceptions.
            ApplyToSlides(slides);
        }

        private async void ApplyToSlides(IEnumerable<Slide> slides)
        {
            // All slide work runs inside the lambda given to the progress dialog, which gives the
            // loop its controller for cancellation and progress.
            await this.DialogCoordinator.ShowSimpleProgressAsync(this,
                Resources.Applying,
                Resources.PleaseBePatient,
                async controller =>
                {
                    controller.SetCancelable(true);

                    // The sequence is turned into a list once, so the loop has a fixed Count for
                    // its bound and for the progress fraction, and can index each slide.
                    var _slides = slides.ToList();
                    for (int i = 0; i < _slides.Count; i++)
                    {
                        // Cancellation is checked before each slide, and break stops the loop over
                        // slides.
                        if (controller.IsCanceled) break;

                        foreach (Shape myshp in _slides[i].Shapes.Cast<Shape>())
                        {
                            // Inside the shape loop, return ends the whole lambda, so cancelling
                            // here stops the run on the current slide.
                            if (controller.IsCanceled) return;

                            // If it's a group shape
                            if (myshp.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                                InGroup(myshp);
                            else NonGroup(myshp);

                            Marshal.ReleaseComObject(myshp);
                        }

                        Marshal.ReleaseComObject(_slides[i]);

                        // The short await yields control between slides, so the dialog gets a
                        // chance to run before the next slide is started.
                        await Task.Delay(1);
                        // Multiplying by 1.0 forces floating-point division. For example, with 3
                        // slides, the second slide (i = 1) reports 2 / 3.0 ≈ 0.667, where integer
                        // division would give 0.
                        controller.SetProgress((i + 1) / (_slides.Count * 1.0));
                    }
                }, "uniform text failed.");
        }

        /// <summary>
        /// If it's a group shape
        /// </summary>
        /// <param name="myshp">My SHP.</param>
        private void InGroup(Shape myshp)
        {
            // Recursing on nested groups reaches the leaf shapes at any depth, and each leaf goes
            // through the same routing as a top-level shape.
            foreach (Shape s in myshp.GroupItems.Cast<Shape>())
            {
                if (s.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    InGroup(s);
                }
                else
                {
                    NonGroup(s);
                }
            }
        }

        /// <summary>
        /// If it's not a group
        /// </summary>
        /// <param name="shape">The shape.</param>
        private void NonGroup(Shape shape)
        {
            // The variable is declared outside the try, so the finally block can release the frame
            // that was assigned last.
            dynamic textFrame = null;
            try
            {
                // The checks run in a fixed order: chart, SmartArt, table, then plain text. Each
                // branch returns, so a shape is handled only as the first kind it matches.
                if (shape.HasChart == MsoTriState.msoTrue
                    || shape.Type == MsoShapeType.msoChart)
                {
                    // For charts, only the chart area's text frame is passed on, not the frames of
                    // individual chart elements.
                    textFrame = shape.Chart.ChartArea.Format.TextFrame2;
                    this.ApplyUniformTextframe(textFrame);
                    return;
                }

                if (shape.HasSmartArt == MsoTriState.msoTrue
                    || shape.Type == MsoShapeType.msoSmartArt)
                {
                    // AllNodes includes nested nodes, so every SmartArt node's text frame is
                    // visited.
                    foreach (Microsoft.Office.Core.SmartArtNode node in shape.SmartArt.AllNodes)
                    {
                        textFrame = node.TextFrame2;
                        this.ApplyUniformTextframe(textFrame);

                        Marshal.ReleaseComObject(node);
                    }
                    return;
                }

                if (shape.HasTable == MsoTriState.msoTrue
                    || shape.Type == MsoShapeType.msoTable)
                {
                    //table
                    foreach (Row row in shape.Table.Rows)
                    {
                        foreach (Cell c in row.Cells)
                        {
                            // Each table cell has its own shape, so the hook runs once per cell.
                            textFrame = c.Shape.TextFrame2;
                            this.ApplyUniformTextframe(textFrame);

                            Marshal.ReleaseComObject(c);
                        }
                        Marshal.ReleaseComObject(row);
                    }
                    return;
                }

                if (shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    textFrame = shape.TextFrame2;
                    this.ApplyUniformTextframe(textFrame);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failing shape does not stop the slide
                // loop. The rest of that shape's nodes or cells are skipped, though.
                Log.Error(ex, "error to apply text frame");
            }
            finally
            {
                if (textFrame != null)
                {
                    Marshal.ReleaseComObject(textFrame);
                }
            }
        }

        /// <summary>
        /// Applies the uniform textframe.
        /// </summary>
        /// <param name="textFrame">The text frame.</param>
        public virtual void ApplyUniformTextframe(dynamic textFrame)
        {
            
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The command only forwards to Apply, so an override of Apply also changes what the
        /// command does.
        /// </summary>
        private void ExecuteApplyCommand()
        {
            this.Apply();
        }

        #endregion
    }
}
