/*
 * Holds a single Code string.
 */
namespace garriTra.Models.User
{
    public class UserCode
    {
        public string Code { get; set; }
    }
}
