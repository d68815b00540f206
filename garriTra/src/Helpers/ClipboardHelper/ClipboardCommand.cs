/*
 * Exposes one shared command that puts a given string on the clipboard as text.
 */
using MvvmCross.Commands;
using System.Windows.Forms;

namespace garriTra.Helpers.ClipboardHelper
{
    public static class ClipboardCommand
    {
        private static IMvxCommand<string> _copyTextCommand;
        public static IMvxCommand<string> CopyTextCommand
        {
            get
            {
                // Created on first access and reused after that; null or empty text leaves the
                // clipboard untouched.
                return _copyTextCommand = _copyTextCommand ?? new MvxCommand<string>(text =>
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        Clipboard.SetText(text);
                    }
                });
            }
        }
    }
}
