/*
 * Carries an IP address string as a plain settable property.
 */
namespace garriTra.Models.Session
{
    public class PingModel
    {
        public string Ip { get; set; }
    }
}
