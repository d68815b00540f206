using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.AddRemoveWatermark.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// AddRemoveWatermark: the ribbon button opens the watermark dialog. Its two pages keep a WPF
    /// thumbnail (add) and run behind the WPF busy dialog (add and remove), so the stamping and
    /// removal themselves do not run here; the tag rule the removal finds its shapes by is checked.
    /// </summary>
    [Collection("container")]
    public class AddRemoveWatermarkTests
    {
        [Fact]
        public async Task The_ribbon_button_opens_the_watermark_dialog()
        {
            var (addin, navigation) = await AddinStart.StartWithNavigationAsync(new ApplicationClass());

            addin.OnAction(new RibbonControl("RibbonButtonAddRemoveWatermark"));

            navigation.Verify(n => n.Navigate<AddRemoveWatermarkViewModel>(null, default), Times.Once);
        }

        [Fact]
        public void Only_shapes_tagged_by_the_add_page_are_found_as_watermarks_grouped_by_the_tag_value()
        {
            var slide = AddinStart.NewSlide(new ApplicationClass());
            Shape Add(string tag, string value)
            {
                var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
                if (tag != null)
                    shape.Tags.Add(tag, value);
                return shape;
            }
            // The add page tags every copy with its own class name as key and the watermark value.
            var stamped = new[] { Add(nameof(AddWatermarkViewModel), Plugin.AddRemoveWatermark.Constants.Watermark), Add(nameof(AddWatermarkViewModel), Plugin.AddRemoveWatermark.Constants.Watermark) };
            var other = Add(nameof(AddWatermarkViewModel), "other");
            Add(null, null);
            Add("Logo", Plugin.AddRemoveWatermark.Constants.Watermark);
            Add(nameof(AddWatermarkViewModel), string.Empty);

            // The remove page's scan: shapes with the key, grouped by its value.
            var groups = slide.Shapes.OfType<Shape>().Where(s => s.HasTag(nameof(AddWatermarkViewModel), null))
                .GroupBy(s => s.GetTag(nameof(AddWatermarkViewModel), "")).ToDictionary(g => g.Key, g => g.Select(s => s.Name).ToArray());

            Assert.Equal(new[] { Plugin.AddRemoveWatermark.Constants.Watermark, "other" }, groups.Keys);
            Assert.Equal(stamped.Select(s => s.Name), groups[Plugin.AddRemoveWatermark.Constants.Watermark]);
            Assert.Equal(new[] { other.Name }, groups["other"]);
        }
    }
}
