/*
 * Immutable request body holding one email string, stored as given without validation.
 */
namespace garriTra.Client.Models.Http.Request.Body
{
    public class InviteEmailsModel
    {
        private readonly string email;

        public InviteEmailsModel(string email)
        {
            this.email = email;
        }

        public string Email => email;
    }
}
