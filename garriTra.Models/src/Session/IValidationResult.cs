/*
 * A validation outcome: a Valid flag and an advertisement exposed as Prompt.
 */
namespace garriTra.Models.Session
{
    public interface IValidationResult
    {
        IAdvertisement Prompt { get; }
        bool Valid { get; }
    }
}
