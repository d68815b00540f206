/*
 * Groups the enterprise join, leave, manage and ad buttons, taking concrete button models but
 * exposing them only through their interfaces.
 */
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// 企业按钮
    /// </summary>
    public class EnterpriseButtons : IEnterpriseButtons
    {
        /// <summary>
        /// No argument is checked, so a button missing from the input leaves its property null.
        /// </summary>
        public EnterpriseButtons(ButtonModel joinButton, DialogButtonModel leaveButton, ActionButtonModel manageButton, ActionButtonModel adButton)
        {
            JoinButton = joinButton;
            LeaveButton = leaveButton;
            ManageButton = manageButton;
            AdButton = adButton;
        }

        public IButton JoinButton { get; }

        public IDialogButton LeaveButton { get; }

        public IActionButton ManageButton { get; }

        public IActionButton AdButton { get; }
    }
}
