using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using garriTra.Plugins.AdjustmentsEditor.Models;
using garriTra.Plugins.AdjustmentsEditor.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// AdjustmentsEditor: the ribbon button opens the editor. The editor's view model holds a WPF
    /// window field, so Mono cannot load it; what runs here is the preset table it shows a shape's
    /// handles from and resets them to.
    /// </summary>
    [Collection("container")]
    public class AdjustmentsEditorTests
    {
        [Fact]
        public async Task The_button_opens_the_editor_whose_preset_resets_a_rounded_rectangle_to_its_new_shape_value()
        {
            var ioc = AddinStart.NewContainer(new Mock<IClient>().Object);
            var navigation = new Mock<IMvxNavigationService>();
            ioc.RegisterSingleton(navigation.Object);
            AddinStart.RegisterPresenterWithoutWindows(ioc);
            var powerPoint = new ApplicationClass();
            var slide = powerPoint.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, 0, 0, 100, 50);
            var addin = await AddinStart.StartAsync(powerPoint);

            addin.OnAction(new RibbonControl("RibbonButtonAdjustmentsEditor"));
            navigation.Verify(n => n.Navigate<AdjustmentsEditorsViewModel>(It.IsAny<IMvxBundle>(), It.IsAny<CancellationToken>()), Times.Once);

            var preset = AdjustmentPresetValues.Instance.Value[shape.AutoShapeType].Single();
            Assert.Equal(shape.Adjustments.Count, preset.Index);
            Assert.Equal(shape.Adjustments[preset.Index], preset.DefaultValue, 4);
            Assert.Equal(AdjustmentValueType.Segment, preset.AdjustmentValueType);
            Assert.Equal(0.5, preset.MaximumValue);
        }
    }
}
