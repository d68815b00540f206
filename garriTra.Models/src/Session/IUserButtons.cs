namespace garriTra.Models.Session
{
    /// <summary>
    /// Buttons offered on the user panel.
    /// </summary>
    public interface IUserButtons
    {
        /// <summary>
        /// Invite button
        /// </summary>
        IButton InviteButton { get; }

        /// <summary>
        /// Redeem invite code
        /// </summary>
        IButton RedeemButton { get; }

        /// <summary>
        /// Interest in enterprise
        /// </summary>
        IButton EnterpriseButton { get; }
    }
}
