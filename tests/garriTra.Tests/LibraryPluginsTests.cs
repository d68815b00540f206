using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Models.Session;
using MvvmCross;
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
        /// <summary>
        /// The library windows' session, from the add-in started on the stand-in web service: tags,
        /// pages of a search, a free content downloaded, a locked one asking to sign in, thumbs-up, new contents.
        /// </summary>
        [Fact]
        public async Task TheLibraryWindowsSessionSearchesAndDownloadsFreeContentOnly()
        {
            using (var server = AddinStart.StartWebServer())
            {
                var session = await StartSessionAsync(server);
                SearchRequestModel Search(int start, string keywords = null, params string[] tags) =>
                    new SearchRequestModel(start, 1, keywords, tags.Length == 0 ? null : tags, ContentSort.Latest, null);

                var tags = Assert.Single((await session.GetContentTags(ContentType.Icon)).Values);
                Assert.Equal(new[] { "arrow", "shape" }, tags.Values.Select(tag => tag.Id));

                // one a page: the total counts them all
                var first = await session.GetContentItems(ContentType.Icon, Search(0));
                Assert.Equal(2, first.Total);
                var arrow = Assert.Single(first.Items);
                Assert.True(arrow.HasPermission);
                var star = Assert.Single((await session.GetContentItems(ContentType.Icon, Search(1))).Items);
                Assert.Equal(ContentGroup.Premium, star.Group);
                Assert.False(star.HasPermission);
                Assert.Equal(star.Id, Assert.Single((await session.GetContentItems(ContentType.Icon, Search(0, "STAR"))).Items).Id);
                Assert.Equal(arrow.Id, Assert.Single((await session.GetContentItems(ContentType.Icon, Search(0, null, "arrow"))).Items).Id);

                var free = await session.ValidContent(arrow.Id);
                Assert.Equal(ValidContentResult.Ok, free.Type);
                // the icon window reads its file under ".svg": one freeform (a:sp), which its view model routes
                // to the helper's icon insert; the helper fits its geometry into the clipboard package it pastes
                var icon = CompressorHelper.ReadCompressedStringFromFile(await session.DownloadContentFile(free.File[".svg"]));
                Assert.Equal(ShapeXmlHelper.AShapeTypeName, ShapeXmlHelper.GetShapeTypeName(icon));
                var build = typeof(ShapeXmlHelper).GetMethod("ReplaceDrawingStream", BindingFlags.NonPublic | BindingFlags.Static, null,
                    new[] { typeof(MemoryStream), typeof(string), typeof(bool), typeof(IEnumerable<int>) }, null);
                using (var package = (MemoryStream)build.Invoke(null, new object[] { new MemoryStream(HelpersModelsTests.ShapeTemplate()), icon, true, null }))
                {
                    ShapeXmlHelper.EditDrawingStream(package, canvas =>
                    {
                        var pasted = canvas.Descendants<DocumentFormat.OpenXml.Drawing.Shape>().Single();
                        Assert.Equal("Arrow", pasted.NonVisualShapeProperties.NonVisualDrawingProperties.Name.Value);
                        Assert.Equal(7, pasted.ShapeProperties.GetFirstChild<DocumentFormat.OpenXml.Drawing.CustomGeometry>().Descendants<DocumentFormat.OpenXml.Drawing.Point>().Count());
                    });
                }
                var locked = await session.ValidContent(star.Id);
                Assert.Equal(ValidContentResult.UnLogined, locked.Type);
                Assert.Null(locked.DefaultFile);

                // thumbs-up: a signed-out user is asked to sign in (no mark of one's own) and is refused;
                // a signed-in one's counts and is shown as the user's
                Assert.Null(arrow.IsThumbsUp);
                Assert.False(await session.UpdateContentThumbsUpState(arrow.Id, true));
                SignIn(server, session, "thumbs-up-test");
                Assert.True(await session.UpdateContentThumbsUpState(arrow.Id, true));
                var marked = Assert.Single((await session.GetContentItems(ContentType.Icon, Search(0, null, "arrow"))).Items);
                Assert.True(marked.IsThumbsUp);
                Assert.Equal(1, marked.ThumbsUps);
                SignIn(server, session, null);

                // new contents: the icon library's hint
                ContentCountModel counts = null;
                session.ConentCountChanged += (sender, e) => counts = e.Value;
                await ((garriTra.Client.Web.Client) session).UpdateContentsState(CancellationToken.None);
                Assert.Equal(1, counts.GetCount(ContentType.Icon));
            }
        }

        /// <summary>The library windows' session, from the add-in started on the server, once the device has signed in.</summary>
        private static async Task<ISession> StartSessionAsync(garriTra.WebService.WebServer server)
        {
            await AddinStart.StartOnServerAsync(server);
            var session = Mvx.IoCProvider.Resolve<ISession>();
            await ((garriTra.Client.Web.Client) session).WaitLoginCompleteAsync();
            return session;
        }

        /// <summary>A signed-in demo user's session (null: signed out again).</summary>
        private static void SignIn(garriTra.WebService.WebServer server, ISession session, string sessionId)
        {
            if (sessionId != null)
                server.Data.Sessions[sessionId] = "1001";
            ((garriTra.Client.Web.Client) session).Session.SetSession(sessionId);
        }

        private static SearchRequestModel FirstPage => new SearchRequestModel(0, 12, null, null, ContentSort.Latest, null);

        /// <summary>
        /// The picture window (023): a free and a locked picture; the free one, downloaded under the
        /// file key the window reads, fills a rectangle over the slide; the locked one asks a signed-in
        /// user who is not premium to upgrade.
        /// </summary>
        [Fact]
        public async Task ThePictureWindowInsertsItsFreePictureAndAsksToUpgradeForTheLockedOne()
        {
            using (var server = AddinStart.StartWebServer())
            {
                var session = await StartSessionAsync(server);
                var pictures = (await session.GetContentItems(ContentType.Picture, FirstPage)).Items;
                Assert.Equal(new[] { true, false }, pictures.Select(picture => picture.HasPermission));

                var free = await session.ValidContent(pictures[0].Id);
                var slide = AddinStart.NewSlide(new ApplicationClass());
                // the client names the download with Windows' separator, which Mono's file calls map
                // (MONO_IOMAP) and its GDI+ does not
                var file = (await session.DownloadContentFile(free.File["Content_{0}.emf"])).Replace('\\', Path.DirectorySeparatorChar);
                var inserted = PictureHelper.InsertPicture(slide, file);
                Assert.Equal(MsoFillType.msoFillPicture, inserted.Fill.Type);
                // the 2:1 picture over the slide: as tall as the slide, twice as wide
                Assert.Equal(2 * inserted.Height, inserted.Width, 2);

                SignIn(server, session, "picture-test");
                Assert.Equal(ValidContentResult.FreeUserLimitation, (await session.ValidContent(pictures[1].Id)).Type);
                SignIn(server, session, null);
            }
        }

        /// <summary>
        /// The diagram (049) and smart diagram (059) windows: a free and a locked diagram each; the free
        /// one, downloaded under the key the window reads (the Insert button's file, the item's first
        /// file key), is the compressed group that ShapeXmlHelper inserts (its paste goes through the
        /// system clipboard, which Mono cannot reach).
        /// </summary>
        [Fact]
        public async Task TheDiagramWindowsServeTheirFreeDiagramAsACompressedGroup()
        {
            using (var server = AddinStart.StartWebServer())
            {
                var session = await StartSessionAsync(server);
                foreach (var (type, key) in new (ContentType, System.Func<ItemModel, string>)[] { (ContentType.Diagram, item => new ItemFile(item).Key), (ContentType.SmartDiagram, item => item.FileNameExtension) })
                {
                    var diagrams = (await session.GetContentItems(type, FirstPage)).Items;
                    Assert.Equal(new[] { true, false }, diagrams.Select(diagram => diagram.HasPermission));
                    var free = await session.ValidContent(diagrams[0].Id);
                    var xml = CompressorHelper.ReadCompressedStringFromFile(await session.DownloadContentFile(free.File[key(diagrams[0])]));
                    var group = new DocumentFormat.OpenXml.Drawing.GroupShape(xml);
                    Assert.Equal(6096000L, group.VisualGroupShapeProperties.TransformGroup.Extents.Cx.Value);
                    Assert.NotEmpty(group.Elements<DocumentFormat.OpenXml.Drawing.Shape>());
                }
            }
        }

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
