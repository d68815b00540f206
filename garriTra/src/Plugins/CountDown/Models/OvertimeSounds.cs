/*
 * Four overtime sound choices whose default underlying values run 0 to 3.
 */
namespace garriTra.Plugins.CountDown.Models
{
    public enum OvertimeSounds
    {
        Sound1,
        Sound2,
        Sound3,
        Sound4
    }
}
