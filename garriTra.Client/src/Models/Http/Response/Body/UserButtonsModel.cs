/*
 * Holds three buttons, for invite, redeem and enterprise; the constructor takes concrete
 * ButtonModel values, which the properties expose only as IButton.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UserButtonsModel : IUserButtons
    {
        public UserButtonsModel(ButtonModel inviteButton, ButtonModel redeemButton, ButtonModel enterpriseButton)
        {
            InviteButton = inviteButton;
            RedeemButton = redeemButton;
            EnterpriseButton = enterpriseButton;
        }

        public IButton InviteButton { get; }

        public IButton RedeemButton { get; }

        public IButton EnterpriseButton { get; }
    }
}
