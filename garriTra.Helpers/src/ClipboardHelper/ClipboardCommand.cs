/*
 * Exposes one lazily created MVVM command that binding code can use to put a string on the Windows
 * clipboard, ignoring null or empty text.
 */
using System.Windows.Forms;
using MvvmCross.Commands;

namespace garriTra.Helpers.ClipboardHelper
{
    public static class ClipboardCommand
    {
        private static IMvxCommand<string> _copyTextCommand;
        public static IMvxCommand<string> CopyTextCommand => _copyTextCommand ?? (_copyTextCommand = new MvxCommand<string>(CopyText));

        private static void CopyText(string text)
        {
            // Null and empty strings are skipped here because Clipboard.SetText rejects them.
            if (!string.IsNullOrEmpty(text))
            {
                Clipboard.SetText(text);
            }
        }
    }
}
