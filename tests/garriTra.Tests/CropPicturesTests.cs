/*
 * Tests how the CropPictures view model follows the PowerPoint selection and how each preset fills
 * in the crop width and height. Every test gets its own in-memory PowerPoint, a fresh plug-in
 * container bound to it, a new slide and a unique temporary GIF file, and Dispose deletes that
 * file afterwards. Pictures are added from that file, and the preset classes are called directly
 * with a shape range and a UserSettings object whose CropSettings they rewrite in place. The last
 * test starts the add-in with a mocked client and checks the ribbon routing of seven buttons.
 */
using System;
using System.IO;
using System.Linq;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Models.Client.Session;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.CropPictures.Models;
using garriTra.Plugins.CropPictures.Models.Presets;
using garriTra.Plugins.CropPictures.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// CropPictures: the window follows the selected pictures and the presets set the crop size.
    /// The crop itself runs behind a WPF progress dialog and releases the picture format as a COM
    /// object, which the in-memory PowerPoint's objects are not.
    /// </summary>
    [Collection("container")]
    public class CropPicturesTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// application and slide.
        /// </summary>
        private readonly ApplicationClass _powerPoint = new ApplicationClass();
        private readonly Slide _slide;
        /// <summary>
        /// A GUID name keeps the picture file of one test instance from colliding with another;
        /// Dispose removes it.
        /// </summary>
        private readonly string _picturePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gif");

        public CropPicturesTests()
        {
            // The container is built around the same application the slide comes from, so the view
            // models see this slide's selection.
            AddinStart.NewPluginContainer(_powerPoint);
            _slide = AddinStart.NewSlide(_powerPoint);
            // A 400 x 300 GIF header is all the stand-in reads of a picture file.
            File.WriteAllBytes(_picturePath, new byte[] { (byte)'G', (byte)'I', (byte)'F', (byte)'8', (byte)'9', (byte)'a', 0x90, 0x01, 0x2C, 0x01, 0, 0, 0 });
        }

        public void Dispose() => File.Delete(_picturePath);

        /// <summary>
        /// LinkToFile is false and SaveWithDocument true; width and height are left out, so the
        /// picture's size comes from the file.
        /// </summary>
        private Shape AddPicture(float left, float top) =>
            _slide.Shapes.AddPicture(_picturePath, MsoTriState.msoFalse, MsoTriState.msoTrue, left, top);

        /// <summary>
        /// Callers must await InitializeViewModel before reading the view model, since the
        /// selection tracking is set up there.
        /// </summary>
        private static async Task<CropPicturesViewModel> OpenAsync()
        {
            var viewModel = new CropPicturesViewModel();
            await viewModel.InitializeViewModel();
            return viewModel;
        }

        [Fact]
        public async Task Editor_shows_only_while_a_picture_is_selected()
        {
            var picture = AddPicture(0, 0);
            var rectangle = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            var viewModel = await OpenAsync();
            // The picture and the rectangle are both unselected right after opening, so the editor
            // starts hidden.
            Assert.False(viewModel.IsEditorVisible);

            picture.Select();
            Assert.True(viewModel.IsEditorVisible);
            rectangle.Select();
            Assert.False(viewModel.IsEditorVisible);

            // After FinalizeViewModel the view model no longer reacts to selection, so selecting
            // the picture again leaves the editor hidden.
            await viewModel.FinalizeViewModel();
            picture.Select();
            Assert.False(viewModel.IsEditorVisible);
        }

        [Fact]
        public async Task Ratio_preset_sets_the_height_from_the_width()
        {
            AddPicture(0, 0).Select();
            var viewModel = await OpenAsync();
            // Points are used so the 16:9 ratio applies to the numbers directly: 160 × 9 / 16 =
            // 90.
            viewModel.CurrentSetting.CropSettings.Unit = Unit.Point;
            viewModel.CurrentSetting.CropSettings.CropWidth = 160;

            viewModel.SelectedPreset = viewModel.Presets.First(p => p.Kind == PresetKind._16x9);
            Assert.Equal(90, viewModel.CurrentSetting.CropSettings.CropHeight, 6);

            // Later width edits keep the ratio.
            viewModel.CurrentSetting.CropSettings.CropWidth = 320;
            // 320 × 9 / 16 = 180, showing the preset stays attached to width changes after it was
            // chosen.
            Assert.Equal(180, viewModel.CurrentSetting.CropSettings.CropHeight, 6);
        }

        [Fact]
        public void Ratio_in_slide_percent_is_scaled_by_the_slide_aspect()
        {
            var picture = AddPicture(0, 0);
            var settings = new UserSettings(PresetKind._16x9, new CropSettings(Unit.SlidePercent, 50, 10));

            new Preset16X9().RefreshSettings(_slide.Shapes.Range(new object[] { picture.Name }), settings);

            // On a 16:9 slide a 16:9 picture is as many percent high as wide.
            var slide = _slide.Parent as Presentation;
            // The picture ratio 16/9 is divided by the slide ratio before scaling the width, e.g.
            // on a 4:3 slide 50 / (1.778 / 1.333) = 37.5, and on a 16:9 slide the divisor is 1 and
            // the height stays 50.
            var expected = 50 / (16.0 / 9.0 / (slide.PageSetup.SlideWidth / slide.PageSetup.SlideHeight));
            Assert.Equal(expected, settings.CropSettings.CropHeight, 6);
        }

        [Fact]
        public void Custom_preset_keeps_the_slide_percent_size_it_locks()
        {
            var picture = AddPicture(0, 0);
            var settings = new UserSettings(PresetKind.Custom, new CropSettings(Unit.SlidePercent, 50, 50));

            // The third argument is true here, and the height given in slide percent comes back
            // unchanged as 50.
            new PresetCustom().RefreshSettings(_slide.Shapes.Range(new object[] { picture.Name }), settings, true);

            Assert.Equal(50, settings.CropSettings.CropHeight, 6);
        }

        [Fact]
        public void Last_preset_takes_the_last_picture_size_in_the_unit()
        {
            var picture = AddPicture(0, 0);
            var settings = new UserSettings(PresetKind.Last, new CropSettings(Unit.Millimeter));

            new PresetLast().RefreshSettings(_slide.Shapes.Range(new object[] { picture.Name }), settings);

            // Points convert to millimetres as points / 72 × 25.4, so a 72 pt wide picture gives
            // 25.4 mm.
            Assert.Equal(picture.Width / 72.0 * 25.4, settings.CropSettings.CropWidth, 2);
            Assert.Equal(picture.Height / 72.0 * 25.4, settings.CropSettings.CropHeight, 2);
            // With a null range the preset has no picture to measure, and the width from the
            // previous call stays in the settings.
            new PresetLast().RefreshSettings(null, settings);
            Assert.Equal(picture.Width / 72.0 * 25.4, settings.CropSettings.CropWidth, 2);
        }
        [Fact]
        public async Task The_ribbon_buttons_of_the_tools_layout_and_standards_go_to_their_plug_ins()
        {
            // The add-in is started from a mocked client rather than a PowerPoint application.
            var addin = await AddinStart.StartAsync(new Mock<IClient>().Object);

            var expected = new (string Id, string Parent, System.Type Plugin, string Label)[]
            {
                ("RibbonButtonCropPictures", "RibbonGroupTools", typeof(Plugins.CropPictures.Plugin), "Crop pictures"),
                ("RibbonButtonSmartSelect", "RibbonGroupTools", typeof(Plugins.SmartSelect.Plugin), "Smart select"),
                ("RibbonButtonCompressPresentation", "RibbonGroupTools", typeof(Plugins.CompressPresentation.Plugin), "Compress presentation"),
                ("RibbonButtonAddRemoveWatermark", "RibbonMenuSecurity", typeof(Plugins.AddRemoveWatermark.Plugin), "Add remove watermark"),
                ("RibbonButtonCircularLayout", "RibbonMenuDesignLayout", typeof(Plugins.CircularLayout.Plugin), "Circular layout"),
                ("RibbonButtonMatrixLayout", "RibbonMenuDesignLayout", typeof(Plugins.MatrixLayout.Plugin), "Matrix layout"),
                ("RibbonButtonUniformGuides", "RibbonMenuStandardSpecification", typeof(Plugins.UniformGuides.Plugin), "Uniform guides"),
            };
            // Each tuple gives the control id, its ribbon parent, the plug-in type it should reach
            // and its label, all checked by AssertRouted.
            foreach (var (id, parent, plugin, label) in expected)
                AddinStart.AssertRouted(addin, id, parent, plugin, label);
            // The guides button shows once its plug-in has started.
            Assert.True(addin.GetVisible(new RibbonControl("RibbonButtonUniformGuides")));
        }
    }
}
