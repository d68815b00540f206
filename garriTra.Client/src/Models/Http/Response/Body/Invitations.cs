/*
 * Read-only models for the invitation response, which Newtonsoft.Json fills through their
 * constructors. InvitationsModel aggregates awards, a status string, protocol and share data, and
 * an InvitationButtons pair. ColorButtonModel is a button that also carries a color. Every nested
 * object is created as a concrete model and then held only through its interface.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// It implements both IColorButton and IButton, so the same instance can be used where only a
    /// plain button is expected.
    /// </summary>
    public class ColorButtonModel : IColorButton, IButton
    {
        /// <summary>
        /// The parameter order differs from the field order. Newtonsoft.Json binds by name, so
        /// reordering either one does not change deserialization.
        /// </summary>
        [JsonConstructor]
        public ColorButtonModel(
            bool isEnabled,
            string content,
            System.Windows.Media.Color color,
            bool isVisible
            )
        {
            this.isVisible = isVisible;
            this.isEnabled = isEnabled;
            this.content = content;
            this.color = color;
        }

        private readonly bool isVisible;
        private readonly bool isEnabled;
        private readonly string content;
        private readonly System.Windows.Media.Color color;

        public bool IsVisible
        {
            get { return isVisible; }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
        }

        public string Content
        {
            get { return content; }
        }

        public System.Windows.Media.Color Color
        {
            get { return color; }
        }
    }

    public class InvitationButtons : IInvitationButtons
    {
        /// <summary>
        /// This constructor is not marked [JsonConstructor]. Newtonsoft.Json still uses it because
        /// it is the only public constructor and there is no parameterless one, and it binds
        /// redeemButton and viewButton by name.
        /// </summary>
        public InvitationButtons(ButtonModel redeemButton, ButtonModel viewButton)
        {
            this.redeemButton = redeemButton;
            this.viewButton = viewButton;
        }
        private readonly IButton redeemButton;
        private readonly IButton viewButton;
        public IButton RedeemButton
        {
            get { return redeemButton; }
        }

        public IButton ViewButton
        {
            get { return viewButton; }
        }
    }

    public class InvitationsModel : IInvitations
    {
        /// <summary>
        /// Nested JSON objects are built as AwardsModel, ProtocolModel, ShareModel and
        /// InvitationButtons, then stored behind interfaces. Status is kept as the raw string, and
        /// this class gives it no fixed set of values.
        /// </summary>
        [JsonConstructor]
        public InvitationsModel(
            AwardsModel awards,
            string status,
            ProtocolModel protocol,
            ShareModel share,
            InvitationButtons buttons
            )
        {
            this.awards = awards;
            this.status = status;
            this.protocol = protocol;
            this.share = share;
            this.buttons = buttons;
        }

        private readonly IAwards awards;
        private readonly string status;
        private readonly IProtocol protocol;
        private readonly IInvitationButtons buttons;
        private readonly IShare share;
        public IAwards Awards
        {
            get { return awards; }
        }

        public string Status
        {
            get { return status; }
        }

        public IProtocol Protocol
        {
            get { return protocol; }
        }

        public IInvitationButtons Buttons
        {
            get { return buttons; }
        }

        public IShare Share
        {
            get { return share; }
        }
    }
}
