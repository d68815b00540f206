/*
 * Immutable description of a dialog button implementing IDialogButton. It holds visibility,
 * enabled state, content text and a dialog description, all set by the constructor and read-only
 * afterwards.
 */
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class DialogButtonModel : IDialogButton
    {
        private readonly bool isVisible;
        private readonly bool isEnabled;
        private readonly string content = default;
        private readonly string dialogDescription = default;


        /// <summary>
        /// All four values are passed positionally and stored without checks.
        /// </summary>
        public DialogButtonModel(bool isVisible, bool isEnabled, string content, string dialogDescription)
        {
            this.isVisible = isVisible;
            this.isEnabled = isEnabled;
            this.content = content;
            this.dialogDescription = dialogDescription;
        }

        public bool IsVisible => isVisible;

        public bool IsEnabled => isEnabled;

        public string Content => content;

        public string DialogDescription => dialogDescription;
    }
}
