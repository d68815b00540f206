// Tests of the client's about and update jobs (037) on the client the start registers, against the
// stand-in web service: the update window's view model, and the action that opens the about window
// (whose view model holds WPF types and is not built here).
using System;
using System.IO;
using System.Threading.Tasks;
using garriTra.Client.ViewModels;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.WebService;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Plugin.Messenger;
using Xunit;
using CoreClient = garriTra.Models.Client.Session.IClient;

namespace garriTra.Tests
{
    public class AboutTests : IDisposable
    {
        private readonly WebServer server = AddinStart.StartWebServer();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "garriTra.AboutTests." + Guid.NewGuid().ToString("N"));

        public AboutTests() => Directory.CreateDirectory(folder);

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The client's settings (037's Properties.Settings): OverriddenHost names the web service,
        /// SkipVersion the version the user skipped.
        /// </summary>

        /// <summary>
        /// Starts the add-in with the client's setting OverriddenHost pointed at the stand-in web
        /// service.
        /// </summary>
        private async Task<garriTra.Client.Web.Client> StartOnTheServerAsync()
        {
            await AddinStart.StartOnServerAsync(server, ioc =>
            {
                ioc.RegisterSingleton<IMvxLog>(new MvxLog(NullLogger.Instance));
                ioc.RegisterSingleton(new Mock<IDialogCoordinator>().Object);
                ioc.RegisterSingleton(new Mock<IDialogWindowCoordinator>().Object);
            });
            return (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
        }

        [Fact]
        public async Task TheUpdateWindowFindsTheNewerPackageWhoseDownloadHasItsMd5()
        {
            var client = await StartOnTheServerAsync();

            // the web service's package is newer than this version: the window offers its download
            var update = new CheckUpdateViewModel(client);
            await update.InitializeViewModel();
            Assert.Equal(CheckUpdateStatus.Download, update.CheckUpdateStatus);
            Assert.Equal("3.5.0", update.UpdateModel.Version);
            Assert.Same(update.UpdateModel, client.Update);

            // Download fetches the installer (of an installer's size, its length told) into the temp
            // folder with its progress, then checks it: with the package's MD5 the window stays at
            // Install for the user's confirmation (a WPF dialog, which does not run here), else it goes
            // back to Download
            var installer = Path.Combine(garriTra.Core.ProductPaths.GetTempFolder(), "lorneRix Tools-3.5.0.exe");
            File.Delete(installer);
            try
            {
                await ((MvvmCross.Commands.MvxAsyncCommand) update.DownloadUpdateCommand).ExecuteAsync();
                Assert.Equal(string.Format(garriTra.Client.Properties.Resources.AboutWindow_DownloadingUpdates, 100), update.DownloadingProgressString);
                Assert.Equal(CheckUpdateStatus.Install, update.CheckUpdateStatus);
            }
            finally
            {
                File.Delete(installer);
            }
        }

        [Fact]
        public async Task APackageWithoutItsItemsIsStillOffered()
        {
            ((Newtonsoft.Json.Linq.JObject) server.Data.Data["packages"]["release"]).Remove("items");
            var client = await StartOnTheServerAsync();

            var update = new CheckUpdateViewModel(client);
            await update.InitializeViewModel();
            Assert.Equal(CheckUpdateStatus.Download, update.CheckUpdateStatus);
            Assert.Null(update.UpdateModel.Detail);
        }

        [Fact]
        public async Task ASkippedVersionCannotBeSkippedAgain()
        {
            var client = await StartOnTheServerAsync();
            var update = new CheckUpdateViewModel(client);
            await update.InitializeViewModel();
            Assert.True(update.SkipThisVersionCommand.CanExecute());

            update.SkipThisVersionCommand.Execute();
            try
            {
                var again = new CheckUpdateViewModel(client);
                await again.InitializeViewModel();
                Assert.Equal(CheckUpdateStatus.Download, again.CheckUpdateStatus);
                Assert.False(again.SkipThisVersionCommand.CanExecute());
            }
            finally
            {
                AddinStart.ClientSettings["SkipVersion"] = "";
                AddinStart.ClientSettings.Save();
            }
        }

        [Fact]
        public async Task AnAboutActionOpensTheAboutWindow()
        {
            var client = await StartOnTheServerAsync();
            var navigation = Mock.Get(Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>());

            await client.HandleAction(new garriTra.Models.Session.ActionModel(garriTra.Models.Session.ActionKind.ShowAboutWindow, null, null));

            navigation.Verify(n => n.Navigate<AboutViewModel>(It.IsAny<MvvmCross.ViewModels.IMvxBundle>(), It.IsAny<System.Threading.CancellationToken>()), Times.Once);
        }
    }
}
