/*
 * Update channels, numbered from 1: Beta is 2, Alpha is 3, and 0 names no channel.
 */
namespace garriTra.Client.About.Models
{
    public enum UpdateChannel
    {
        Release = 1,
        Beta,
        Alpha
    }
}
