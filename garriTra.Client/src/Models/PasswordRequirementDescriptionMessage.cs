/*
 * Carries a password requirement description as a message, set once by the constructor.
 */
namespace garriTra.Client.Models
{
    public class PasswordRequirementDescriptionMessage
    {
        public PasswordRequirementDescriptionMessage(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
