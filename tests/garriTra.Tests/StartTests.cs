/*
 * Tests start the whole add-in through AddinStart against an in-memory PowerPoint with a mocked
 * web client. They then check plug-in order, both loggers, ribbon callbacks and labels, the
 * account menu, shut-down and the first-start welcome. StartAsync builds the container, registers
 * a mocked navigation service and a presenter without windows, and lets the test add its own
 * registrations before the add-in is started, so start-up resolves what the test chose. Several
 * tests then open a presentation through OpenPresentation. The account plug-in reacts to opened
 * presentations, and its calls on the client mock are what those tests count.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The add-in started the way PowerPoint starts it, by its ProgId, on the in-memory PowerPoint.
    /// WPF does not run here, so the container is made first and the add-in keeps it.
    /// </summary>
    [Collection("container")]
    public class StartTests
    {
        /// <summary>
        /// The mock is new for each test, so Verify counts only calls made during that test. A test
        /// that needs an online user sets the mock up before StartAsync.
        /// </summary>
        private readonly Mock<IClient> _client = new Mock<IClient>();
        private readonly ApplicationClass _powerPoint = new ApplicationClass();

        /// <summary>
        /// register runs after the default registrations and before the start, so a test can add or
        /// replace a service that start-up resolves.
        /// </summary>
        private async Task<ThisAddin> StartAsync(System.Action<IMvxIoCProvider> register = null)
        {
            var ioc = AddinStart.NewContainer(_client.Object);
            // No window is open here: the plug-ins that close their windows at shut-down find none.
            ioc.RegisterSingleton(new Mock<MvvmCross.Navigation.IMvxNavigationService>().Object);
            AddinStart.RegisterPresenterWithoutWindows(ioc);
            register?.Invoke(ioc);
            var addin = await AddinStart.StartAsync(_powerPoint);
            return addin;
        }

        [Fact]
        public async Task Start_up_registers_the_addin_and_initialises_the_plug_ins_in_index_order()
        {
            var addin = await StartAsync();

            Assert.Same(addin, Mvx.IoCProvider.Resolve<IAddin>());
            // Each plug-in's index comes from its PluginAttribute; comparing the list with its
            // sorted copy shows the plug-ins are held in ascending index order.
            var indexes = addin.Plugins.Select(plugin => plugin.GetType().GetCustomAttribute<PluginAttribute>().Index).ToList();
            Assert.Equal(indexes.OrderBy(index => index), indexes);
            Assert.Contains(101, indexes);
            Assert.Contains(990, indexes);
            // The account plug-in's Initialize listens for opened presentations.
            OpenPresentation();
            // Times.Once shows that one opened presentation leads to exactly one portal request.
            _client.Verify(client => client.GetRibbonPortal(), Times.Once);
        }

        [Fact]
        public async Task Start_up_initialises_both_loggers_so_their_lines_reach_the_logs_folder()
        {
            // Neither logger is initialised before the start.
            typeof(Logger.Log).GetField("logger", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(IoC.Logger).GetProperty(nameof(IoC.Logger.NLogger)).SetValue(null, null);
            // A fresh GUID makes the line unique, so text left in the log files by earlier runs
            // cannot satisfy the checks.
            var message = "start-" + Guid.NewGuid();

            await StartAsync();
            Logger.Log.Info(message);
            IoC.Logger.Info(message);

            Assert.Contains(message, ReadShared(Path.Combine(ProductPaths.LogsFolder, "current.log")));
            // The second logger writes JSON, so the message is looked for as the value of its
            // "message" key, in the file that logger names.
            Assert.Contains("\"message\": \"" + message + "\"", ReadShared(IoC.Logger.FileName));
        }

        /// <summary>
        /// The loggers keep their files open for writing. The file is therefore opened with
        /// ReadWrite and Delete sharing, because asking for read sharing alone would conflict with
        /// the open writer.
        /// </summary>
        private static string ReadShared(string path)
        {
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public async Task A_ribbon_callback_goes_to_the_plug_in_that_declares_it()
        {
            var addin = await StartAsync();
            object target = null;
            string method = null;

            // OnCallEvent fills target and method by reference: target gets the plug-in that
            // serves the control, and method gets the control id followed by _OnAction.
            addin.OnCallEvent("RibbonButtonFeedback", null, null, ref target, ref method);

            Assert.Equal("garriTra.Client.Feedback.Plugin", target.GetType().FullName);
            Assert.Equal("RibbonButtonFeedback_OnAction", method);
            // Account says the loading button is hidden; a control no plug-in serves stays visible.
            Assert.False(addin.GetVisible(new RibbonControl("RibbonButtonLoading")));
            Assert.True(addin.GetVisible(new RibbonControl("RibbonGroupAbout")));
            Assert.Equal(Properties.Resources.RibbonGroupAbout_Label, addin.GetLabel(new RibbonControl("RibbonGroupAbout")));
            // target still holds the feedback plug-in here, so the null below shows that an
            // unknown control clears it and does not leave the last value.
            method = "OnAction";
            addin.OnCallEvent("NoSuchControl", null, null, ref target, ref method);
            Assert.Null(target);
        }

        [Fact]
        public async Task Every_shown_ribbon_control_has_a_label_and_the_image_it_asks_for()
        {
            var addin = await StartAsync();

            // A label equal to the id is taken to mean that getLabel found nothing for that
            // control, so any such id counts as unlabelled.
            var unlabelled = AddinStart.ShownControls(addin).Where(e => e.Attribute("getLabel") != null)
                .Select(e => (string) e.Attribute("id")).Where(id => addin.GetLabel(new RibbonControl(id)) == id);
            Assert.Empty(unlabelled);
            Assert.Empty(AddinStart.ShownWithoutImage(addin));
        }

        [Fact]
        public async Task A_signed_in_users_account_menu_is_customUI_whose_rows_reach_the_account_plug_in()
        {
            // Each row has its own URL. Menu item ids carry the row's position, so Item1 is the
            // "Orders" row with u1.
            var rows = new System.Collections.Generic.List<RibbonButton> { AddinStart.Button("Profile") with { Url = "u0" }, AddinStart.Button("Orders") with { Url = "u1" } };
            _client.Setup(c => c.IsOnline).Returns(true);
            _client.Setup(c => c.GetRibbonPortal()).ReturnsAsync(new RibbonPortalModel(AddinStart.Button("Demo"), rows));
            var addin = await StartAsync();
            OpenPresentation();
            // The portal is read after the presentation opens, and the delay gives that
            // asynchronous load time to finish before the ribbon is queried.
            await Task.Delay(200);

            Assert.True(addin.GetVisible(new RibbonControl("RibbonMenuAccount")));
            Assert.False(addin.GetVisible(new RibbonControl("RibbonButtonLogin")));
            // GetContent returns the menu as customUI XML with one element per row.
            var menu = System.Xml.Linq.XDocument.Parse(addin.GetContent(new RibbonControl("RibbonMenuAccount"))).Root;
            Assert.Equal("{http://schemas.microsoft.com/office/2009/07/customui}menu", menu.Name.ToString());
            Assert.Equal(new[] { "RibbonMenuAccountItem0", "RibbonMenuAccountItem1" }, menu.Elements().Select(e => (string) e.Attribute("id")));
            Assert.Equal("Orders", addin.GetLabel(new RibbonControl("RibbonMenuAccountItem1")));
            addin.OnAction(new RibbonControl("RibbonMenuAccountItem1"));
            _client.Verify(c => c.OpenUrl("u1"), Times.Once);
        }

        [Fact]
        public async Task Shut_down_terminates_the_plug_ins()
        {
            var addin = await StartAsync();

            // After DisconnectFromHost an opened presentation no longer reaches the account
            // plug-in, so the portal is never requested.
            addin.DisconnectFromHost();
            OpenPresentation();

            _client.Verify(client => client.GetRibbonPortal(), Times.Never);
        }

        [Fact]
        public async Task A_first_start_shows_the_welcome_and_a_start_of_the_same_version_shows_nothing()
        {
            // A first start (no version stored) in English. The welcome's presentation, window and
            // tab are opened in one main-thread step, whose window code is WPF's and does not run here.
            Client.Welcome.Properties.Settings.Default.LastVersion = "";
            Properties.Settings.Default.Language = "en-US";
            // The mocked dispatcher returns a completed task without running the action, so the
            // welcome's window code is never executed while the call itself is still counted.
            var mainThread = new Mock<IMvxMainThreadAsyncDispatcher>();
            mainThread.Setup(d => d.ExecuteOnMainThreadAsync(It.IsAny<System.Action>(), It.IsAny<bool>())).Returns(Task.CompletedTask);
            void MainThread(IMvxIoCProvider ioc) => ioc.RegisterSingleton(mainThread.Object);
            var addin = await StartAsync(MainThread);
            try
            {
                mainThread.Verify(d => d.ExecuteOnMainThreadAsync(It.IsAny<System.Action>(), It.IsAny<bool>()), Times.Once);
                // The first start stores the running version, and that is what keeps the second
                // start below from showing the welcome.
                Assert.Equal(ProductInfos.Version.ToString(), Client.Welcome.Properties.Settings.Default.LastVersion);
                // The presentation it opens ships beside the add-in.
                Assert.Equal(1, _powerPoint.Presentations.Open(ProductInfos.WelcomeTemplatePath).Slides.Count);
                // The window's and the guides' strings and pictures, in the language of the start.
                Assert.Equal("Welcome to garriTra", Themes.Core.LocalizationManager.GetString("Welcome_Title"));
                Assert.NotNull(Themes.Core.LocalizationManager.GetString("Guides_Description9"));
                Assert.NotNull(Themes.Core.LocalizationManager.GetResource<System.Drawing.Bitmap>("Welcome_PageBackground_4"));
                Assert.NotNull(Themes.Core.LocalizationManager.GetResource<System.Drawing.Bitmap>("toolbar.insert.group.proccess"));
                // The tab it activates is the ribbon's.
                var tab = System.Xml.Linq.XDocument.Parse(addin.GetCustomUI("Microsoft.PowerPoint.Presentation")).Descendants().Single(e => e.Name.LocalName == "tab");
                Assert.Equal("garriTra.Map.License", (string)tab.Attribute("id"));
                Assert.Equal("garriTra", addin.GetLabel(new RibbonControl("garriTra.Map.License")));

                // A second start with the version now stored still leaves one call in total, so
                // nothing was queued on the main thread that time.
                await StartAsync(MainThread);
                mainThread.Verify(d => d.ExecuteOnMainThreadAsync(It.IsAny<System.Action>(), It.IsAny<bool>()), Times.Once);
            }
            finally
            {
                // The language and culture are restored even when an assertion fails, so later
                // tests in the collection do not run in English.
                Properties.Settings.Default.Language = "";
                addin.RefreshCultureInfo(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The file is created and saved in a separate PowerPoint and then opened in the add-in's
        /// one, so the add-in sees an opened presentation. The same temp path is reused and
        /// overwritten on each call.
        /// </summary>
        private void OpenPresentation()
        {
            var path = Path.Combine(Path.GetTempPath(), "garriTra-start-tests.pptx");
            new ApplicationClass().Presentations.Add().SaveAs(path);
            _powerPoint.Presentations.Open(path);
        }
    }
}
