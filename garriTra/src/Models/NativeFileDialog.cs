/*
 * Shows a native open-file dialog set up from a message and returns the chosen paths. Show passes
 * the message and Show2 to NativeHelper.Try typed as ShowConfig; Show2 copies those settings onto
 * an OpenFileDialog, shows it modally and wraps the file names in a Result.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using garriTra.Models.Plugin;
using Message = garriTra.Models.Plugin.INative.Message;

namespace garriTra.Models
{
    public class NativeFileDialog : INativeFileDialog
    {
        public object Show(Message config)
        {
            return NativeHelper.Try<ShowConfig, object>(config, Show2);
        }

        private async Task<object> Show2(ShowConfig config)
        {
            using var dialog = new OpenFileDialog
            {
                CheckFileExists = config.CheckFileExists,
                CheckPathExists = config.CheckPathExists,
                Filter = config.Filter,
                FilterIndex = config.FilterIndex,
                Multiselect = config.Multiselect,
                Title = config.Title
            };

            var result = dialog.ShowDialog();
            // Stays null unless the user confirms with OK, so a cancelled dialog yields a Result
            // holding null rather than an empty array.
            string[] files = null;

            if (result == DialogResult.OK)
            {
                files = dialog.FileNames;
            }

            var value = await Task.FromResult(new Result<string[]>(files));
            return value;
        }

        /// <summary>
        /// The defaults leave the title and filter empty, allow only one file and skip the file and
        /// path existence checks.
        /// </summary>
        public record ShowConfig(
            bool CheckFileExists = false,
            bool CheckPathExists = false,
            string Filter = "",
            int FilterIndex = 0,
            bool Multiselect = false,
            string Title = ""
        );
    }
}
