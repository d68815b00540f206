/*
 * Walks the shapes on a set of PowerPoint slides and hands each text frame it finds to
 * ApplyUniformTextframe, which subclasses define. The apply command shows a message dialog that
 * runs Apply, and Apply by default passes Slides to ApplySlides. ApplySlides shows a cancelable
 * progress dialog and visits the slides in order. Group shapes are opened recursively, and each
 * other shape is routed by kind: chart area, SmartArt nodes, table cells, or its plain text frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Core = Microsoft.Office.Core;

namespace garriTra.Plugins.UniformFont.Models
{
    public abstract class UniformTextFrameViewModel : garriTra.Controls.Models.MetroFuncDialogModel
    {
        #region PowerPoint

        /// <summary>
        /// 选中的幻灯片
        /// </summary>
        private IEnumerable<PowerPoint.Slide> _Slides;
        public IEnumerable<PowerPoint.Slide> Slides
        {
            get { return _Slides; }
            set { Set(() => Slides, ref _Slides, value); }
        }
        #endregion

        #region Apply
        private GalaSoft.MvvmLight.Command.RelayCommand _ApplyCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ApplyCommand
        {
            // Created on first read and then reused. The false is MvvmLight's keepTargetAlive
            // argument, so the command holds only a weak reference to ExecuteApply's target.
            get { return _ApplyCommand ?? (_ApplyCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteApply, false)); }
        }
        #endregion

        protected UniformTextFrameViewModel()
            : this(null, null, null)
        { }

        protected UniformTextFrameViewModel(MahApps.Metro.Controls.Dialogs.IDialogCoordinator dialogCoordinator, garriTra.Models.Plugin.IPluginHost host, garriTra.Controls.Models.IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        { }

        private async void ExecuteApply()
        {
            // Runs Apply inside the message helper with the affirmative-only dialog style under
            // the key ProcessShape.
            await garriTra.Controls.Helpers.DialogCoordinatorHelper.DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator,
                ThisViewModel,
                async () => await Apply(),
                "ProcessShape",
                MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                null);
        }

        /// <summary>
        /// The default processes the Slides property as it stands when called; overrides can pick
        /// other slides or add work around the call.
        /// </summary>
        public async virtual Task Apply()
        {
            await ApplySlides(Slides);
        }

        private async Task ApplySlides(IEnumerable<PowerPoint.Slide> slides)
        {
            await garriTra.Controls.Helpers.DialogCoordinatorHelper.DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator,
                ThisViewModel,
                garriTra.Controls.Properties.Resources.Applying,
                garriTra.Controls.Properties.Resources.PleaseBePatient,
                async controller =>
                {
                    controller.SetCancelable(true);

                    // Copies the sequence once so Count and indexing stay stable; a null Slides
                    // makes ToList throw here.
                    var slideList = slides.ToList();
                    for (int i = 0; i < slideList.Count; i++)
                    {
                        // Cancellation is checked before each slide and each shape; returning
                        // leaves already processed shapes changed.
                        if (controller.IsCanceled)
                            return;
                        foreach (PowerPoint.Shape pptshape in slideList[i].Shapes.Cast<PowerPoint.Shape>())
                        {
                            if (controller.IsCanceled)
                                return;
                            // Group Shape
                            if (pptshape.Type == Core.MsoShapeType.msoGroup)
                                ProcessGroupShape(pptshape);
                            else
                                ProcessShape(pptshape);
                            // Releases the wrapper for the shape once its text is handled; the
                            // slide's wrapper is released after all its shapes.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pptshape);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(slideList[i]);
                        // Yields briefly after each slide so the progress dialog can refresh and
                        // pick up a cancel request.
                        await Task.Delay(1);
                        // Fraction of slides done: with 4 slides, finishing index 0 reports 0.25
                        // and finishing index 3 reports 1.0.
                        controller.SetProgress((i + 1d) / slideList.Count);
                    }
                });
        }

        /// <summary>
        /// Descends nested groups depth first, so only non-group shapes reach ProcessShape.
        /// </summary>
        private void ProcessGroupShape(PowerPoint.Shape pptShapeGroup)
        {
            foreach (var innerShape in pptShapeGroup.GroupItems.Cast<PowerPoint.Shape>())
            {
                // Recursive
                if (innerShape.Type == Core.MsoShapeType.msoGroup)
                    ProcessGroupShape(innerShape);
                else
                    ProcessShape(innerShape);
            }
        }

        private void ProcessShape(PowerPoint.Shape pptShape)
        {
            // Declared outside the try so finally can release it; each branch reassigns it, and
            // finally sees only the last value.
            dynamic tf = null;
            // Errors from one shape are logged and swallowed, so the slide loop goes on with the
            // next shape.
            try
            {
                #region Chart
                // Branches are tried in order and the first match wins, so a shape is handled as
                // one kind only; for charts only the chart area's text frame is passed.
                if (pptShape.HasChart == Core.MsoTriState.msoTrue ||
                    pptShape.Type == Core.MsoShapeType.msoChart)
                {
                    tf = pptShape.Chart.ChartArea.Format.TextFrame2;
                    ApplyUniformTextframe(tf);
                }
                #endregion
                #region SmartArt
                else if (garriTra.Helpers.ApplicationHelper.VersionHelper.GetVersion(Application) > 12 && pptShape.HasSmartArt == Core.MsoTriState.msoTrue ||
                    pptShape.Type == Core.MsoShapeType.msoSmartArt)
                {
                    foreach (Core.SmartArtNode smartArt in pptShape.SmartArt.AllNodes)
                    {
                        // Each node from AllNodes is passed in turn.
                        tf = smartArt.TextFrame2;
                        ApplyUniformTextframe(tf);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(smartArt);
                    }
                }
                #endregion
                #region Table
                else if (pptShape.HasTable == Core.MsoTriState.msoTrue ||
                    pptShape.Type == Core.MsoShapeType.msoTable)
                {
                    foreach (PowerPoint.Row r in pptShape.Table.Rows)
                    {
                        foreach (PowerPoint.Cell c in r.Cells)
                        {
                            // Each cell's shape text frame is passed separately, row by row.
                            tf = c.Shape.TextFrame2;
                            ApplyUniformTextframe(tf);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(c);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(r);
                    }
                }
                #endregion
                #region Text Box
                else if (pptShape.HasTextFrame == Core.MsoTriState.msoTrue)
                {
                    tf = pptShape.TextFrame2;
                    ApplyUniformTextframe(tf);
                }
                #endregion
            }
            catch (Exception ex) { Logger.Log.Error(ex, "ProcessShape", false); }
            finally
            {
                // A shape with no handled text frame leaves tf null, so nothing is released.
                if (tf != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tf);
            }
        }

        /// <summary>
        /// Apply UniformTextframe
        /// </summary>
        public abstract void ApplyUniformTextframe(dynamic textFrame);
    }
}
