/*
 * Checks the file analysis plug-ins from ribbon to result. Each listed ribbon button must sit in
 * its group and route to its plug-in. A saved presentation must give a size tree whose nodes add
 * up and lead back to their slide or master. The path helper must tell remote paths from local
 * ones and clear the read-only flag. Files go to the temp folder and are deleted in finally
 * blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Models.Client.Session;
using Moq;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Plugins.FileAnalytics.Helpers;
using garriTra.Plugins.FileAnalytics.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// FileAnalytics: the size tree of a saved file and the jump from a node to its slide. The
    /// window's refresh runs behind the WPF busy dialog, so the tree is built here the way
    /// GetPartSize builds it.
    /// </summary>
    [Collection("container")]
    public class FileAnalyticsTests
    {
        /// <summary>
        /// The ribbon places each button of this part of the plug-ins in its group or menu, and its
        /// click and label go to the plug-in that declares them.
        /// </summary>
        [Theory]
        [InlineData("RibbonButtonFileAnalytics", "RibbonGroupTools", typeof(Plugins.FileAnalytics.Plugin), "File Analytics")]
        [InlineData("RibbonButtonSmoothTransition", "RibbonGroupAnimations", typeof(Plugins.SmoothTransition.Plugin), "Smooth Transition")]
        [InlineData("RibbonButtonScaleTime", "RibbonGroupAnimations", typeof(Plugins.ScaleTime.Plugin), "Scale Time")]
        [InlineData("RibbonButtonUniformParagraph", "RibbonMenuStandardSpecification", typeof(Plugins.UniformParagraph.Plugin), "Uniform Paragraph")]
        [InlineData("RibbonButtonEyedropper", "RibbonGroupDesign", typeof(Plugins.Eyedropper.Plugin), "颜色吸取")]
        [InlineData("RibbonButtonExportReadonlyPresentation", "RibbonMenuSecurity", typeof(Plugins.ExportReadonlyPres.Plugin), "Export ReadOnly Presentation(ExportPresentationToReadOnly)")]
        [InlineData("RibbonButtonExportFonts", "RibbonGroupTools", typeof(Plugins.ExportFonts.Plugin), "Export Fonts")]
        [InlineData("RibbonButtonExportImages", "RibbonGroupTools", typeof(Plugins.ExportImages.Plugin), "导出图片")]
        [InlineData("RibbonButtonExportVideo", "RibbonGroupTools", typeof(Plugins.ExportVideo.Plugin), "Video...")]
        public async Task The_ribbon_button_sits_in_its_group_and_reaches_its_plug_in(string id, string parent, Type plugin, string label)
        {
            // The client and navigation are mocks and the presenter has no windows, so the add-in
            // starts without showing UI. AssertRouted then checks the button's parent, the plug-in
            // type behind its click, and its label.
            var ioc = AddinStart.NewContainer(new Mock<IClient>().Object);
            ioc.RegisterSingleton(new Mock<MvvmCross.Navigation.IMvxNavigationService>().Object);
            AddinStart.RegisterPresenterWithoutWindows(ioc);
            var addin = await AddinStart.StartAsync(new ApplicationClass());

            AddinStart.AssertRouted(addin, id, parent, plugin, label);
        }

        [Fact]
        public void A_saved_file_gives_one_node_per_slide_whose_size_is_the_sum_of_its_categories_and_a_click_selects_it()
        {
            var powerPoint = new ApplicationClass();
            var presentation = powerPoint.Presentations.Add();
            presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var second = presentation.Slides.Add(2, PpSlideLayout.ppLayoutBlank);
            second.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 100, 50);
            var clip = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mp4");
            File.WriteAllBytes(clip, new byte[5000]);
            // The media object is 5000 bytes of zeros, which later shows up as the media size of
            // the second slide.
            second.Shapes.AddMediaObject2(clip);
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pptx");
            presentation.SaveAs(path);
            try
            {
                OpenXmlSlidesPartSize slides;
                OpenXmlSlideMastersPartSize masters;
                // The document is opened read-only. Both trees are built inside the using block,
                // and the slide tree is read after the document is closed.
                using (var document = PresentationDocument.Open(path, false))
                {
                    slides = new OpenXmlSlidesPartSize(document.PresentationPart);
                    masters = new OpenXmlSlideMastersPartSize(document.PresentationPart);
                    Assert.NotEmpty(masters.Children);
                    Assert.True(masters.Size > 0);
                }

                Assert.Equal(new[] { "Slide 1", "Slide 2" }, slides.Children.Select(c => c.Name));
                foreach (var slide in slides.Children)
                {
                    // Each slide splits into seven category nodes that point back to it. A slide's
                    // size is the sum of theirs, and its base part is above zero.
                    Assert.Equal(7, slide.Children.Count);
                    Assert.True(slide.Children.All(c => c is OpenXmlDetailPartSize && c.Parent == slide));
                    Assert.Equal(slide.Children.Sum(c => c.Size), slide.Size);
                    Assert.True(slide.Children.Single(c => c.Kind == OpenXmlPartKind.Base).Size > 0);
                }
                // The slides node adds up the slide nodes in the same way. The media category of
                // the second slide is exactly the 5000 bytes of the clip.
                Assert.Equal(slides.Children.Sum(c => c.Size), slides.Size);
                Assert.Equal(5000, slides.Children[1].Children.Single(c => c.Kind == OpenXmlPartKind.Media).Size);

                // A click on a category row of the second slide goes to that slide.
                GeneratorHelper.Navigate(slides.Children[1].Children[0], powerPoint);
                // Navigating from a category row selects its slide in the active window, so the
                // first slide of the selection is the second slide.
                Assert.Equal(second.SlideID, powerPoint.ActiveWindow.Selection.SlideRange[1].SlideID);

                // A click on the master's row shows the slide master.
                GeneratorHelper.Navigate(masters.Children[0], powerPoint);
                // A master node switches the window to the slide master view instead of selecting
                // a slide.
                Assert.Equal(PpViewType.ppViewSlideMaster, powerPoint.ActiveWindow.ViewType);
            }
            finally
            {
                File.Delete(path);
                File.Delete(clip);
            }
        }

        [Fact]
        public void A_saved_file_without_slides_gives_an_empty_slide_list()
        {
            // A file with no slides has no slide id list at all.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pptx");
            // A presentation saved with no slides gives an empty child list.
            new ApplicationClass().Presentations.Add().SaveAs(path);
            try
            {
                using (var document = PresentationDocument.Open(path, false))
                {
                    Assert.Empty(new OpenXmlSlidesPartSize(document.PresentationPart).Children);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("https://example.invalid/docs/a.pptx", true)]
        [InlineData(@"\\server\share\a.pptx", true)]
        [InlineData("relative.pptx", true)]
        public void Only_a_local_absolute_file_is_not_remote(string path, bool remote)
        {
            // A URL, a UNC share and a relative name all count as remote. Only the local absolute
            // path of the next test is not.
            Assert.Equal(remote, FileHelper.IsRemotePath(path));
        }

        [Fact]
        public void A_local_file_is_not_remote_and_loses_its_read_only_flag()
        {
            var path = Path.GetTempFileName();
            try
            {
                // The temp file is local and absolute, so it is not remote. After RemoveReadOnly
                // the ReadOnly bit is clear, which is checked by masking the attributes.
                File.SetAttributes(path, FileAttributes.ReadOnly);
                Assert.False(FileHelper.IsRemotePath(path));
                FileHelper.RemoveReadOnly(path);
                Assert.Equal(0, (int)(File.GetAttributes(path) & FileAttributes.ReadOnly));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
