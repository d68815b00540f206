/*
 * Starts the user's default .pptx application to create a new presentation when the New menu item
 * is clicked. OnClick gets a shell command from GetPowerPointCommand, which resolves a ProgId
 * through GetDefaultPowerPoint and then reads that ProgId's "new" verb. If no command is found, an
 * error dialog is shown; otherwise the command runs through a hidden cmd.exe.
 */
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.ViewModels;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra.App.ViewModels.Menus
{
    public class NewMenuViewModel : MenuViewModel
    {
        public NewMenuViewModel() : base(MenuKind.New, false)
        {

        }

        public override async Task OnClick()
        {
            var powerpointCommand = GetPowerPointCommand();
            if (string.IsNullOrWhiteSpace(powerpointCommand))
            {
                await this.ShowMessageAsyncEx(Theme.Extensions.Properties.Resources.Error, Properties.Resources.Error_NoApplicationDetected);
                return;
            }

            await this.Try(() =>
            {
                // The command is passed through cmd /c so the shell parses its own quoting and
                // arguments, and the window settings keep a console from flashing.
                Process.Start(new ProcessStartInfo("cmd.exe", $"/c {powerpointCommand}") { WindowStyle = ProcessWindowStyle.Hidden, CreateNoWindow = true });
                return Task.CompletedTask;
            }, "fail to load powerpoint or wps");
        }

        #region Utils
        /// <summary>
        /// 获取默认打开.pptx的PowerPoint或WPS的ProgId
        /// </summary>
        static internal string GetDefaultPowerPoint()
        {
            // The user's explicit default choice for .pptx is checked first.
            var userChoiceKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pptx\UserChoice");
            if (userChoiceKey != null)
            {
                var progId = userChoiceKey.GetValue("ProgId").ToString();
                if (!string.IsNullOrWhiteSpace(progId))
                {
                    return progId;
                }
            }

            // As a fallback, the first ProgId registered as able to open .pptx is used.
            var openWithProgIdsKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pptx\OpenWithProgids");
            if (openWithProgIdsKey == null)
            {
                return null;
            }

            return openWithProgIdsKey.GetValueNames().First();
        }

        static internal string GetPowerPointCommand()
        {
            var progId = GetDefaultPowerPoint();
            if (!string.IsNullOrWhiteSpace(progId))
            {
                var key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey($@"{progId}\shell\new\command");
                // The quoted "%1" placeholder is removed so the command runs with no file
                // argument. For example, "app.exe" /n "%1" becomes "app.exe" /n.
                return key?.GetValue("").ToString().Replace("\"%1\"", string.Empty);
            }

            return null;
        }
        #endregion
    }
}
