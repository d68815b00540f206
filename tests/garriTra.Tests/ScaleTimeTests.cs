/*
 * Calls private methods of ScaleTimeViewModel through reflection, on a slide of an in-memory
 * PowerPoint, to check how a sequence's length, one effect's length and the capping of a scaled
 * value are worked out. xUnit builds a new instance for each test, so every test gets its own
 * plugin container, view model and slide from the constructor.
 */
using System.Reflection;
using garriTra.Models.Plugin;
using garriTra.Plugins.ScaleTime.ViewModels;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// ScaleTime: the scan and the scaling run behind the WPF busy dialog, so the timing rules they
    /// rest on are run here on a slide of the in-memory PowerPoint.
    /// </summary>
    [Collection("container")]
    public class ScaleTimeTests
    {
        private readonly ScaleTimeViewModel _viewModel;
        private readonly Slide _slide;

        public ScaleTimeTests()
        {
            // The class sits in the "container" collection, so xUnit does not run it in parallel
            // with other tests that rebuild the plugin container.
            AddinStart.NewPluginContainer();
            _viewModel = new ScaleTimeViewModel(NullLogger.Instance);
            _slide = AddinStart.NewSlide(new ApplicationClass());
        }

        /// <summary>
        /// Finds a non-public instance method by name and casts what Invoke returns; a renamed
        /// method makes GetMethod return null and the test throws.
        /// </summary>
        private T Call<T>(string name, params object[] args) =>
            (T)typeof(ScaleTimeViewModel).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_viewModel, args);

        [Fact]
        public void A_slide_lasts_until_its_last_effect_ends()
        {
            var shape = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            var sequence = _slide.TimeLine.MainSequence;
            var first = sequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFade, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerOnPageClick);
            first.Timing.Duration = 1;
            var after = sequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFade, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerAfterPrevious);
            // The delay belongs to the after-previous effect, so it is counted after the first
            // effect ends.
            after.Timing.TriggerDelayTime = 0.5f;
            after.Timing.Duration = 2;
            var with = sequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFade, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
            with.Timing.Duration = 1;

            // 1 + (0.5 + 2) = 3.5; the with-previous effect starts with the second and ends at 2.
            Assert.Equal(3.5, Call<double>("TryGetSlideShowTiming", sequence), 3);
        }

        [Fact]
        public void A_repeated_effect_counts_each_pass_and_an_empty_slide_counts_nothing()
        {
            // An empty main sequence adds up to 0.
            Assert.Equal(0d, Call<double>("TryGetSlideShowTiming", _slide.TimeLine.MainSequence));
            var shape = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            var effect = _slide.TimeLine.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFade, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerOnPageClick);
            effect.Timing.TriggerDelayTime = 0.5f;
            effect.Timing.Duration = 2;
            // One pass lasts 2 seconds; three passes give 6, plus the 0.5 delay counted once,
            // which is 6.5.
            effect.Timing.RepeatCount = 3;

            Assert.Equal(6.5, Call<double>("GetEffectShowTiming", effect), 3);
        }

        [Fact]
        public void Scaled_values_out_of_range_are_capped()
        {
            // Reflection writes by-ref arguments back into the array; here the third value is 75
            // against a range of 0 to 60.
            var args = new object[] { 0f, 60f, 75f };
            var method = typeof(ScaleTimeViewModel).GetMethod("ClampValue", BindingFlags.NonPublic | BindingFlags.Instance);
            method.Invoke(_viewModel, args);
            Assert.Equal(60f, args[2]);
            args = new object[] { 0f, 60f, 60f };
            // A value already at the upper bound makes the method return false and stays 60.
            Assert.False((bool)method.Invoke(_viewModel, args));
            Assert.Equal(60f, args[2]);
        }
    }
}
