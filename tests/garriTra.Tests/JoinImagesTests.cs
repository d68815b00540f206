using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Models.Client.Session;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// JoinImages: its window, settings and drawing rest on WPF brushes and the WPF progress
    /// dialog, which do not load here; what runs here is its place on the ribbon.
    /// </summary>
    [Collection("container")]
    public class JoinImagesTests
    {
        [Fact]
        public async Task The_tools_and_animations_buttons_go_to_the_JoinImages_and_Tween_plug_ins()
        {
            var ioc = AddinStart.NewContainer(new Mock<IClient>().Object);
            var addin = await AddinStart.StartAsync(new ApplicationClass());

            var ribbon = XDocument.Parse(addin.GetCustomUI("Microsoft.PowerPoint.Presentation"));
            var groups = new Dictionary<string, string>();
            foreach (var button in ribbon.Descendants())
                if ((string)button.Attribute("id") is { } id && id.StartsWith("RibbonButton"))
                    groups[id] = (string)button.Parent.Attribute("id");
            Assert.Equal("RibbonGroupTools", groups["RibbonButtonJoinImages"]);
            Assert.Equal("RibbonGroupAnimations", groups["RibbonButtonTween"]);

            foreach (var (id, plugin) in new[] { ("RibbonButtonJoinImages", typeof(Plugins.JoinImages.Plugin)), ("RibbonButtonTween", typeof(Plugins.Tween.Plugin)) })
            {
                object target = null;
                var method = "OnAction";
                addin.OnCallEvent(id, null, null, ref target, ref method);
                Assert.IsType(plugin, target);
                Assert.Equal(id + "_OnAction", method);
            }
            Assert.Equal("Join Images", addin.GetLabel(new RibbonControl("RibbonButtonJoinImages")));
            Assert.Equal("Tween", addin.GetLabel(new RibbonControl("RibbonButtonTween")));
        }
    }
}
