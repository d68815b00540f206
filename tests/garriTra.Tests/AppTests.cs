/*
 * The registry gives the ProgId of the user's choice for .pptx, or else one under OpenWithProgids,
 * and that ProgId's shell\new\command is returned with "%1" removed. Each test deletes its keys in
 * a finally block.
 */
using garriTra.App.ViewModels.Menus;
using Microsoft.Win32;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The start window (004): the "new" menu's lookup of the program that makes a new presentation,
    /// on Mono's registry (a file store). The recent-files menu and the menu list build records that
    /// hold WPF thumbnails (PresentationCore), which Mono cannot load.
    /// </summary>
    public class AppTests
    {
        /// <summary>
        /// This is the per-user .pptx entry, and the tests write UserChoice or OpenWithProgids
        /// beneath it.
        /// </summary>
        private const string FileExts = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pptx";

        /// <summary>
        /// The command is stored as the key's unnamed default value.
        /// </summary>
        private static void SetNewCommand(string progId, string command)
        {
            using (var key = Registry.ClassesRoot.CreateSubKey($@"{progId}\shell\new\command"))
                key.SetValue("", command);
        }

        [Fact]
        public void New_runs_the_new_verb_of_the_users_choice_without_the_file_argument()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(FileExts + @"\UserChoice"))
                key.SetValue("ProgId", "garriTra.Test.Show.12");
            SetNewCommand("garriTra.Test.Show.12", "\"C:\\Office\\POWERPNT.EXE\" /N \"%1\"");
            try
            {
                // Only "%1" is removed, so the space before it stays.
                Assert.Equal("\"C:\\Office\\POWERPNT.EXE\" /N ", NewMenuViewModel.GetPowerPointCommand());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(FileExts, false);
                Registry.ClassesRoot.DeleteSubKeyTree("garriTra.Test.Show.12", false);
            }
        }

        [Fact]
        public void New_falls_back_to_the_first_program_that_opens_pptx_and_finds_none_without_it()
        {
            // With no .pptx entry at all, no command is found.
            Registry.CurrentUser.DeleteSubKeyTree(FileExts, false);
            Assert.Null(NewMenuViewModel.GetPowerPointCommand());

            using (var key = Registry.CurrentUser.CreateSubKey(FileExts + @"\OpenWithProgids"))
                key.SetValue("garriTra.Test.Wpp.6", "");
            SetNewCommand("garriTra.Test.Wpp.6", "wpp.exe \"%1\" /new");
            try
            {
                // Removing "%1" from between two spaces leaves both spaces.
                Assert.Equal("wpp.exe  /new", NewMenuViewModel.GetPowerPointCommand());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(FileExts, false);
                Registry.ClassesRoot.DeleteSubKeyTree("garriTra.Test.Wpp.6", false);
            }
        }
    }
}
