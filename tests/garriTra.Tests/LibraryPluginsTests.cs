using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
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
                await AddinStart.StartOnServerAsync(server);
                var session = Mvx.IoCProvider.Resolve<ISession>();
                await ((garriTra.Client.Web.Client) session).WaitLoginCompleteAsync();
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
                Assert.Contains("<svg", File.ReadAllText(await session.DownloadContentFile(free.DefaultFile)));
                var locked = await session.ValidContent(star.Id);
                Assert.Equal(ValidContentResult.UnLogined, locked.Type);
                Assert.Null(locked.DefaultFile);

                // thumbs-up: a signed-out user is asked to sign in (no mark of one's own) and is refused;
                // a signed-in one's counts and is shown as the user's
                Assert.Null(arrow.IsThumbsUp);
                Assert.False(await session.UpdateContentThumbsUpState(arrow.Id, true));
                server.Data.Sessions["thumbs-up-test"] = "1001";
                var client = (garriTra.Client.Web.Client) session;
                client.Session.SetSession("thumbs-up-test");
                Assert.True(await session.UpdateContentThumbsUpState(arrow.Id, true));
                var marked = Assert.Single((await session.GetContentItems(ContentType.Icon, Search(0, null, "arrow"))).Items);
                Assert.True(marked.IsThumbsUp);
                Assert.Equal(1, marked.ThumbsUps);
                client.Session.SetSession(null);

                // new contents: the icon library's hint
                ContentCountModel counts = null;
                session.ConentCountChanged += (sender, e) => counts = e.Value;
                await ((garriTra.Client.Web.Client) session).UpdateContentsState(CancellationToken.None);
                Assert.Equal(1, counts.GetCount(ContentType.Icon));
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
