/*
 * Carries a single email address. Unlike the other models, Email has a public setter and raises no
 * property-changed event, so a bound view won't refresh when it is reassigned.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using System.Runtime.CompilerServices;

namespace garriTra.Models.User.Invite
{
    public class InviteEmailsModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InviteEmailsModel(string email)
        {
            Email = email;
        }

        private string m_email;
        public string Email
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_email; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_email = value; }
        }
    }
}
