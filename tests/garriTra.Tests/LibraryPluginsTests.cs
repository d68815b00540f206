using System.Linq;
using garriTra.Plugins.SmartDiagram.Models.Bindings;
using garriTra.Plugins.SmartDiagram.Models.BindingItems;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The older (MEF) library plug-ins, on the stand-in PowerPoint (their host, IPluginHost, names
    /// WPF's Window, which Mono cannot load: its plug-in classes are checked by reading).
    /// </summary>
    public class LibraryPluginsTests
    {
        [Fact]
        public void SmartDiagramTextBindingWritesTheValueIntoTheNamedShapesOfTheGroup()
        {
            var powerPoint = new ApplicationClass();
            var slide = powerPoint.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var label = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 50, 50);
            label.Name = "Label";
            var bar = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 60, 0, 50, 50);
            bar.Name = "Bar";
            bar.TextFrame.TextRange.Text = "bar";
            var group = slide.Shapes.Range(new object[] { "Label", "Bar" }).Group();

            var item = new BindingItemWithText { BindingParameter = new BindingItemWithTextParameter { StringFormat = "{0:0}%" } };
            item.BindingShapeNames.Add("Label");
            item.Populate(group);

            Assert.Equal(new[] { "Bar", "Label" }, item.ChildShapeNames.Select(name => name.Value).OrderBy(name => name));
            Assert.True(item.ChildShapeNames.Single(name => name.Value == "Label").IsSelected);

            // 75 between 0 and 100 with the middle at 50 is half way up: 50%.
            item.PopulateValue(new BindingValue { MinimumValue = 0, MiddleValue = 50, MaximumValue = 100, Value = 75 });

            Assert.Equal("50%", group.GroupItems.Cast<Shape>().Single(s => s.Name == "Label").TextFrame.TextRange.Text);
            Assert.Equal("bar", group.GroupItems.Cast<Shape>().Single(s => s.Name == "Bar").TextFrame.TextRange.Text);

            // Ticking another child name binds it from then on.
            item.ChildShapeNames.Single(name => name.Value == "Bar").IsSelected = true;
            Assert.Equal(new[] { "Bar", "Label" }, item.BindingShapeNames.OrderBy(name => name));
        }

        [Fact]
        public void SmartDiagramPositionBindingSizesTheBarInsideItsTrack()
        {
            var powerPoint = new ApplicationClass();
            var slide = powerPoint.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var track = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 100, 200, 50);
            track.Name = "Track";
            var bar = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            bar.Name = "Bar";
            var group = slide.Shapes.Range(new object[] { "Track", "Bar" }).Group();

            var item = new BindingItemWithPostion
            {
                BindingParameter = new BindingItemWithPostionParameter
                {
                    ValueShapeName = "Bar",
                    RelativeShapeName = "Track",
                    HorizontalAlignment = BindingHorizontalAlignmentParameter.Center,
                    VerticalAlignment = BindingVerticalAlignmentParameter.Stretch,
                    KeepMinimumSize = true
                }
            };
            item.BindingShapeNames.Add("Track");
            item.BindingShapeNames.Add("Bar");
            item.Populate(group);

            // 40 of 0..100: 0.4 of the way; the bar keeps at least the track's height (50):
            // 50 + (200 - 50) * 0.4 = 110 wide, centred: (200 - 110) / 2 = 45 in; full height.
            item.PopulateValue(new BindingValue { MinimumValue = 0, MiddleValue = 0, MaximumValue = 100, Value = 40 });

            var placed = group.GroupItems.Cast<Shape>().Single(s => s.Name == "Bar");
            Assert.Equal(110f, placed.Width, 3);
            Assert.Equal(145f, placed.Left, 3);
            Assert.Equal(50f, placed.Height, 3);
            Assert.Equal(100f, placed.Top, 3);

            // Without its value shape nothing moves.
            item.BindingParameter.ValueShapeName = "Missing";
            item.PopulateValue(new BindingValue { Value = 90 });
            Assert.Equal(110f, placed.Width, 3);
        }
    }
}
