/*
 * Tests drive the smooth-transition plug-in against an in-memory PowerPoint. Each test gets a new
 * plug-in container and an empty slide, and adds rectangles to that slide. Then either the view
 * model reacts to selections, or SmoothTransitionService.SetAnimate is called directly and the
 * slide's main timeline sequence is read back. Effects are checked by their position in that
 * sequence, so the order in which SetAnimate adds them is part of what is tested.
 */
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.SmoothTransition.Helpers;
using garriTra.Plugins.SmoothTransition.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Base;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// SmoothTransition: the window follows a selection of two shapes, and the apply step adds the
    /// effects between them. Apply itself runs behind the WPF busy dialog, so its work is run here
    /// through the service it calls, with the arguments in the order it passes them.
    /// </summary>
    [Collection("container")]
    public class SmoothTransitionTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test has its own
        /// PowerPoint and its own slide.
        /// </summary>
        private readonly ApplicationClass _powerPoint = new ApplicationClass();
        private readonly Slide _slide;
        private readonly IAddin _addin;

        public SmoothTransitionTests()
        {
            var ioc = AddinStart.NewPluginContainer(_powerPoint);
            // The dispatcher goes into the container from NewPluginContainer before the add-in is
            // resolved from it, so code that asks this container for IMvxMainThreadAsyncDispatcher
            // finds a real one.
            ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxMainThreadAsyncDispatcher());
            _addin = ioc.Resolve<IAddin>();
            _slide = AddinStart.NewSlide(_powerPoint);
        }

        [Fact]
        public async Task Two_selected_shapes_open_the_editor_and_get_fade_motion_and_scale_effects_played_together()
        {
            var first = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 100, 50);
            var second = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 400, 200, 200, 100);
            var viewModel = new SmoothTransitionViewModel(_addin);
            await viewModel.InitializeViewModel();
            Assert.False(viewModel.IsEditorVisible);

            // One selected shape is not enough: the editor stays hidden until the range holding
            // both names is selected.
            first.Select();
            Assert.False(viewModel.IsEditorVisible);
            _slide.Shapes.Range(new object[] { first.Name, second.Name }).Select();
            Assert.True(viewModel.IsEditorVisible);

            var setup = _powerPoint.ActivePresentation.PageSetup;
            // The assertions below tie the third argument to each effect's Accelerate and the
            // fifth to its Duration; slide height is passed before slide width.
            SmoothTransitionService.SetAnimate(first, second, 0.2f, 0.3f, 1.5f, setup.SlideHeight, setup.SlideWidth);

            var effects = _slide.TimeLine.MainSequence.Cast<Effect>().ToList();
            // Same aspect ratio but no turn: fade out/in, two motion paths, two scalings.
            Assert.Equal(6, effects.Count);
            // Every effect starts with the previous one, which is what makes all six play
            // together.
            Assert.All(effects, e => Assert.Equal(MsoAnimTriggerType.msoAnimTriggerWithPrevious, e.Timing.TriggerType));
            Assert.All(effects, e => Assert.Equal(1.5f, e.Timing.Duration));
            Assert.All(effects, e => Assert.Equal(0.2f, e.Timing.Accelerate));
            Assert.Equal(MsoTriState.msoTrue, effects[0].Exit);
            Assert.Same(first, effects[0].Shape);
            Assert.Equal(MsoTriState.msoFalse, effects[1].Exit);
            Assert.Same(second, effects[1].Shape);
            // The second rectangle is twice the first on each side (200 by 100 against 100 by 50),
            // so the first grows to 200 percent and the second starts at 50 percent of its own
            // size.
            var grow = effects[4].Behaviors.Item(1).ScaleEffect;
            Assert.Equal(200f, grow.ToX, 3);
            Assert.Equal(200f, grow.ToY, 3);
            var shrink = effects[5].Behaviors.Item(1).ScaleEffect;
            Assert.Equal(50f, shrink.FromX, 3);
        }

        [Fact]
        public void A_clockwise_turn_of_shapes_of_one_shape_adds_spins_the_short_way_round()
        {
            // Equal squares give no scaling, so only the turn from 10 to 60 degrees differs
            // between the shapes.
            var first = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 100, 100);
            var second = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 200, 0, 100, 100);
            first.Rotation = 10;
            second.Rotation = 60;

            // Here 540 and 960 are slide height and width, in that order.
            SmoothTransitionService.SetAnimate(first, second, 0.5f, 0.5f, 2f, 540, 960);

            var spins = _slide.TimeLine.MainSequence.Cast<Effect>().Where(e => e.EffectType == MsoAnimEffect.msoAnimEffectSpin).ToList();
            Assert.Equal(2, spins.Count);
            // The first shape spins forward by 60 minus 10, that is 50 degrees, not 310 the other
            // way; the second starts 50 degrees back and turns to its own rotation.
            Assert.Equal(50f, spins[0].Behaviors.Item(1).RotationEffect.To, 3);
            Assert.Equal(-50f, spins[1].Behaviors.Item(1).RotationEffect.From, 3);
        }

        [Fact]
        public void The_first_shape_moves_to_the_second_and_the_second_comes_from_the_first()
        {
            var first = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 100, 50);
            var second = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 96, 54, 100, 50);

            SmoothTransitionService.SetAnimate(first, second, 0.5f, 0.5f, 2f, 540, 960);

            // Paths are in slide fractions: 96 of 960 points and 54 of 540 points are 0.1 each.
            var paths = _slide.TimeLine.MainSequence.Cast<Effect>().Where(e => e.EffectType == MsoAnimEffect.msoAnimEffectPathRight)
                .Select(e => e.Behaviors.Item(1).MotionEffect.Path).ToList();
            // The second path starts at the first shape's offset, -0.1 on each axis, and ends at 0
            // 0, its own place.
            Assert.Equal(new[] { "M 0 0 L 0.1 0.1 E", "M -0.1 -0.1 L 0 0 E" }, paths);
        }

        [Fact]
        public void Accelerate_and_decelerate_never_sum_above_one()
        {
            var viewModel = new SmoothTransitionViewModel(_addin);
            // The two values are coupled so their sum stays at most one. Setting Accelerate to 0.7
            // leaves Decelerate at 0.3. Setting Decelerate to 0.8 then pulls Accelerate down to
            // 0.2.
            viewModel.Accelerate = 0.7f;
            Assert.Equal(0.3f, viewModel.Decelerate, 3);
            viewModel.Decelerate = 0.8f;
            Assert.Equal(0.2f, viewModel.Accelerate, 3);
        }
    }
}
