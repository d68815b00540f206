/*
 * Shows a welcome presentation when the plugin starts after a major-version upgrade.
 * OpenLicenseAsync saves the running version to user settings whenever it changes. It continues
 * only when the major number is higher than the stored one. On the MvvmCross main thread it opens
 * the PowerPoint welcome template and navigates to a new WelcomeViewModel. It then lays that view
 * over the presentation's maximized window and activates a ribbon tab.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Core;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Mvx.Presenters;
using garriTra.Client.Welcome.ViewModels;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Navigation;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Client.Welcome
{
    [garriTra.Models.Plugin.Plugin(91)]
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            await OpenLicenseAsync();
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            await Task.CompletedTask;
        }

        private static async Task OpenLicenseAsync()
        {
            // 显示欢迎页
            var currentVersion = ProductInfos.Version;
            // A missing or unparsable setting becomes version 0.0, so a first run counts as an
            // upgrade.
            var lastVersion = Version.TryParse(Properties.Settings.Default.LastVersion ?? string.Empty, out Version ver) ? ver : new Version();
            if (currentVersion.CompareTo(lastVersion) != 0)
            {
                Properties.Settings.Default.LastVersion = currentVersion.ToString();
                Properties.Settings.Default.Save();
            }

            // This compares against the old value still held in lastVersion. Going from 1.4 to 2.0
            // shows the welcome, while going from 1.4 to 1.5 only saves and returns.
            if (currentVersion.Major.CompareTo(lastVersion.Major) <= 0)
            {
                return;
            }

            var addin = Mvx.IoCProvider.Resolve<IAddin>();
            await Mvx.IoCProvider.Resolve<MvvmCross.Base.IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
            {
                if (addin == null)
                {
                    return;
                }
                var app = addin.Application;
                if (!File.Exists(ProductInfos.WelcomeTemplatePath)) return;
                // If the template is already open it is reused, matched by full path; otherwise it
                // is opened read-only with a window.
                var presentation = app.Presentations.OfType<Presentation>().FirstOrDefault(p => p.FullName.Equals(ProductInfos.WelcomeTemplatePath)) ??
                app.Presentations.Open(ProductInfos.WelcomeTemplatePath, Microsoft.Office.Core.MsoTriState.msoTrue, default, Microsoft.Office.Core.MsoTriState.msoTrue);

                var viewModel = Mvx.IoCProvider.IoCConstruct<Client.Welcome.ViewModels.WelcomeViewModel>();

                _ = Mvx.IoCProvider.Resolve<IMvxNavigationService>()?.Navigate(viewModel);

                // This stays at 0,0 when the presentation has no document window, so the view is
                // then placed at the screen origin.
                Point pt = default;
                var ydw = presentation.Windows.OfType<DocumentWindow>().FirstOrDefault();
                if (ydw != null)
                {
                    ydw.WindowState = PpWindowState.ppWindowMaximized;
                    pt.X = ydw.PointsToScreenPixelsX(0f);
                    pt.Y = ydw.PointsToScreenPixelsY(0f);
                }

                // The welcome window is moved to the document window's top-left screen pixel
                // before being maximized.
                var win = Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>().GetHWndWindow(viewModel)?.View;
                if (win != null)
                {
                    win.Left = pt.X;
                    win.Top= pt.Y;
                    win.WindowState = WindowState.Maximized;
                }

                var ui = addin.RibbonUI;
                if (ui is null)
                {
                    return;
                }

                // The tab id is built from MapDefines.License.
                ui.ActivateTab($"garriTra.Map.{MapDefines.License}");
            });
        }
    }
}
