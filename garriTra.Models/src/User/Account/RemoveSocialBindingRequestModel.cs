/*
 * Names the account type of a social binding to remove, fixed at construction.
 */
using garriTra.Models.User.Login;

namespace garriTra.Models.User.Account
{
    public class RemoveSocialBindingRequestModel
    {
        public RemoveSocialBindingRequestModel(AccountType type)
        {
            this.Type = type;
        }

        public AccountType Type { get; private set; }
    }
}
