/*
 * Checks two parts of font export without the dialog. The first is the lookup from a font name to
 * its file through the per-user Fonts registry key. The second is the rule for when the export
 * command can run.
 */
using System.IO;
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportFonts.Helpers;
using garriTra.Plugins.ExportFonts.Models;
using garriTra.Plugins.ExportFonts.ViewModels;
using Microsoft.Win32;
using MvvmCross.Base;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// ExportFonts: the copy runs behind the WPF busy dialog; what runs here is the font file
    /// lookup the list is made from and the rule that enables the export.
    /// </summary>
    [Collection("container")]
    public class ExportFontsTests
    {
        [Fact]
        public void An_installed_font_is_found_by_its_name_and_an_unknown_one_is_left_out()
        {
            const string key = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts";
            var file = Path.Combine(Path.GetTempPath(), "garriTraTestSans.ttf");
            // Writes a per-user entry of the form "A & B (TrueType)" that points at a path. The
            // file itself is never created, so only the registry value is read.
            using (var fonts = Registry.CurrentUser.CreateSubKey(key))
                fonts.SetValue("garriTra Test Sans & garriTra Test Sans UI (TrueType)", file);
            try
            {
                // Either name in the entry finds the path, with case ignored. An unknown name and
                // the empty name both give null.
                Assert.Equal(file, FontEmbed.GetFontPath("garriTra Test Sans"));
                Assert.Equal(file, FontEmbed.GetFontPath("garriTra test sans ui"));
                Assert.Null(FontEmbed.GetFontPath("garriTra No Such Font"));
                Assert.Null(FontEmbed.GetFontPath(""));
            }
            finally
            {
                // Removes the value again, even when an assert fails.
                using var fonts = Registry.CurrentUser.OpenSubKey(key, true);
                fonts.DeleteValue("garriTra Test Sans & garriTra Test Sans UI (TrueType)");
            }
        }

        [Fact]
        public void Export_needs_a_checked_font_and_a_folder()
        {
            // The dispatcher is registered before the view model is created.
            var ioc = AddinStart.NewPluginContainer();
            ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxMainThreadAsyncDispatcher());
            var viewModel = new ExportFontsViewModel { ExportFolderPath = Path.GetTempPath() };
            Assert.False(viewModel.ExportCommand.CanExecute());

            var font = new FontModel("Arial", "arial.ttf");
            viewModel.SelectedFonts.Add(font);
            // Export is enabled only with at least one selected font and a non-empty folder, and
            // each condition is switched off once in turn.
            Assert.True(viewModel.ExportCommand.CanExecute());
            viewModel.ExportFolderPath = "";
            Assert.False(viewModel.ExportCommand.CanExecute());
            viewModel.ExportFolderPath = Path.GetTempPath();
            viewModel.SelectedFonts.Remove(font);
            Assert.False(viewModel.ExportCommand.CanExecute());
        }
    }
}
