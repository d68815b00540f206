/*
 * Builds a smooth move-and-morph animation between two selected PowerPoint shapes by adding
 * effects to the slide's main sequence, each triggered with the previous one so all of them play
 * at once. Action checks that exactly two shapes are selected, stores the slide and both shapes in
 * fields, works out geometry, and passes it to AddMagicMoveEffect. That method adds fade, motion
 * path, grow/shrink and optional spin effects, in which the first shape leaves toward the second
 * and the second arrives from the first. Dispose releases the COM objects that Action stored.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using garriTra.Helpers.SelectionHelper;
using garriTra.Logger;
using garriTra.Plugins.Animations.Models;
using garriTra.Plugins.Animations.Properties;
using garriTra.Plugins.Animations.Views.Controls;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Animations.Helpers {
    public class SmoothTransitionHandler : IDisposable {

        private readonly Application _application;
        /// <summary>
        /// Slide and shapes stay null until Action runs; the slide is dynamic, so TimeLine and its
        /// effects are reached late-bound.
        /// </summary>
        private dynamic _slide;
        private Shape _shape1;
        private Shape _shape2;

        private readonly float _accelerate;
        private readonly float _decelerate;
        private readonly int _duration;

        #region [=====APIs======]

        /// <summary>
        /// Defaults are 0.5 accelerate, 0.5 decelerate and a duration of 2.
        /// </summary>
        public SmoothTransitionHandler(Application application) : this(application, 0.5f, 0.5f, 2) {
            _application = application;
        }

        public SmoothTransitionHandler(Application application, float accelerate, float decelerate, int duration) {
            _application = application;
            _accelerate = accelerate;
            _decelerate = decelerate;
            _duration = duration;
        }

        /// <summary>
        /// Only references stored by Action are released; the fields are not cleared afterwards.
        /// </summary>
        public void Dispose() {
            if (_slide != null) {
                Marshal.ReleaseComObject(_slide);
            }

            if (_shape1 != null) {
                Marshal.ReleaseComObject(_shape1);
            }

            if (_shape2 != null) {
                Marshal.ReleaseComObject(_shape2);
            }
        }

        #endregion

        public void Action() {
            var shapeRange = ShapeRangeHelper.GetSelectedShapeRange(_application.ActiveWindow.Selection, false);

            // A null range, or any count other than two, shows a message and adds no effects.
            if (shapeRange == null || shapeRange.Count != 2) {
                System.Windows.Forms.MessageBox.Show(Resources.ErrorNoTwoSelectedShapes, "lorneRix Tools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            _slide = shapeRange.Parent;
            // COM collections are 1-based; the first shape in the range is the source and the
            // second is the target.
            _shape1 = shapeRange[1];
            _shape2 = shapeRange[2];

            var shapeRect1 = Rect.FromShape(_shape1);
            var shapeRect2 = Rect.FromShape(_shape2);
            // Spin is added only when aspect ratios differ by less than 0.05; for example 100x50
            // (0.5) against 200x110 (0.55) differs by exactly 0.05, so no spin.
            var canAddRotation = Math.Abs(shapeRect2.Height / shapeRect2.Width - shapeRect1.Height / shapeRect1.Width) < 0.05;
            var rotation = shapeRect2.Rotation - shapeRect1.Rotation;
            // The cast to short truncates, so a difference like 0.7 degrees counts as no rotation.
            var needAddRotation = Math.Abs((short)rotation) > 0;
            var arr1 = new[] { rotation, rotation - 360, rotation + 360 };
            var arr2 = arr1.Select(Math.Abs);
            // Picks the candidate with the smallest magnitude, the shortest turn: 300 gives
            // candidates 300, -60 and 660, so -60; for a tie such as 180 and -180, First keeps
            // 180.
            var rotationBeta = arr1.Where(m => Equals(Math.Abs(m), arr2.Min())).First();
            var slideWidth = _application.ActivePresentation.PageSetup.SlideWidth;
            var slideHeight = _application.ActivePresentation.PageSetup.SlideHeight;

            AddMagicMoveEffect(shapeRect1, shapeRect2, rotationBeta, slideHeight, slideWidth, canAddRotation, needAddRotation);
        }

        private void AddMagicMoveEffect(Rect shapeRect1, Rect shapeRect2, double rotationBeta, double slideHeight, double slideWidth, bool canAddRotation, bool needAddRotation) {
            AddFadeEffect(_shape1, MsoTriState.msoTrue);
            AddFadeEffect(_shape2, MsoTriState.msoFalse);
            // Shape 1 travels from its own spot by the offset to shape 2; shape 2 uses the
            // reversed path, starting at that offset behind itself and ending at its own position.
            AddPathEffect(_shape1, shapeRect1, shapeRect2, "M 0 0 L {0} E", slideWidth, slideHeight);
            AddPathEffect(_shape2, shapeRect2, shapeRect1, "M {0} L 0 0 E", slideWidth, slideHeight);
            AddScaleEffectToShape1(shapeRect1, shapeRect2);
            AddScaleEffectToShape2(shapeRect1, shapeRect2);
            AddSpinEffect1(rotationBeta, canAddRotation, needAddRotation);
            AddSpinEffect2(rotationBeta, canAddRotation, needAddRotation);
        }

        private void AddSpinEffect2(double rotationBeta, bool canAddRotation, bool needAddRotation) {
            if (canAddRotation && needAddRotation) {
                var effect = _slide.TimeLine.MainSequence.AddEffect(_shape2, MsoAnimEffect.msoAnimEffectSpin, null, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
                var behavior = effect.Behaviors[1];
                // Shape 2 starts turned back by the same angle, so it begins aligned with shape 1
                // and ends at its own rotation.
                behavior.RotationEffect.From = -(float)rotationBeta;
                behavior.RotationEffect.To = 0;
                effect.Timing.Accelerate = _accelerate;
                effect.Timing.Decelerate = _decelerate;
                effect.Timing.Duration = _duration;
            }
        }

        private void AddSpinEffect1(double rotationBeta, bool canAddRotation, bool needAddRotation) {
            if (canAddRotation && needAddRotation) {
                var effect = _slide.TimeLine.MainSequence.AddEffect(_shape1, MsoAnimEffect.msoAnimEffectSpin, null, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
                var behavior = effect.Behaviors[1];
                behavior.RotationEffect.From = 0;
                behavior.RotationEffect.To = (float)rotationBeta;
                effect.Timing.Accelerate = _accelerate;
                effect.Timing.Decelerate = _decelerate;
                effect.Timing.Duration = _duration;
            }
        }

        private void AddScaleEffectToShape2(Rect shapeRect1, Rect shapeRect2) {
            Effect effect = _slide.TimeLine.MainSequence.AddEffect(_shape2, MsoAnimEffect.msoAnimEffectGrowShrink, null, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
            var scale = effect.Behaviors[1].ScaleEffect;
            // Starts shape 2 at shape 1's size; a width of 50 against 100 gives FromX 50 percent.
            scale.FromX = (float)(shapeRect1.Width / shapeRect2.Width * 100);
            scale.FromY = (float)(shapeRect1.Height / shapeRect2.Height * 100);
            scale.ToX = 100;
            scale.ToY = 100;
            effect.Timing.Accelerate = _accelerate;
            effect.Timing.Decelerate = _decelerate;
            effect.Timing.Duration = _duration;
        }

        private void AddScaleEffectToShape1(Rect shapeRect1, Rect shapeRect2) {
            Effect effect = _slide.TimeLine.MainSequence.AddEffect(_shape1, MsoAnimEffect.msoAnimEffectGrowShrink, null, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
            var scale = effect.Behaviors[1].ScaleEffect;
            scale.FromX = 100;
            scale.FromY = 100;
            // Ends shape 1 at shape 2's size; a width of 50 against 100 gives ToX 200 percent.
            scale.ToX = (float)(shapeRect2.Width / shapeRect1.Width * 100);
            scale.ToY = (float)(shapeRect2.Height / shapeRect1.Height * 100);
            effect.Timing.Accelerate = _accelerate;
            effect.Timing.Decelerate = _decelerate;
            effect.Timing.Duration = _duration;
        }

        private void AddPathEffect(Shape primaryShape, Rect shapeRect1, Rect shapeRect2, string pathFormat, double slideWidth, double slideHeight) {
            var effect = _slide.TimeLine.MainSequence.AddEffect(primaryShape, MsoAnimEffect.msoAnimEffectPathRight, null, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
            var behavior = effect.Behaviors[1].MotionEffect;
            // Path coordinates are fractions of the slide size, so a dx of 192 on a 960-wide slide
            // becomes 0.2; the invariant culture keeps a dot as the decimal separator, and the
            // format drops trailing zeros.
            var s1 = ((shapeRect2.X - shapeRect1.X) / slideWidth).ToString("0.######", CultureInfo.InvariantCulture) + " " + ((shapeRect2.Y - shapeRect1.Y) / slideHeight).ToString("0.######", CultureInfo.InvariantCulture);
            var s = string.Format(pathFormat, s1);
            behavior.Path = s;
            // Only the duration is set here, so the motion path keeps its default acceleration.
            effect.Timing.Duration = _duration;
        }

        private void AddFadeEffect(Shape shape, MsoTriState msoTriState) {
            var fadeEffect1 = _slide.TimeLine.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFade, null, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
            // msoTrue makes this an exit fade for shape 1, and msoFalse makes it an entrance fade
            // for shape 2.
            fadeEffect1.Exit = msoTriState;
            fadeEffect1.Timing.Duration = _duration;
        }
    }
}
