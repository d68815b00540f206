/*
 * Z-order commands with explicit values 0 to 5, so int casts do not rely on member order.
 */
namespace garriTra.Plugins.DesignTools.Models.Selection
{
    public enum MsoZOrderCmd
    {
        MsoBringToFront = 0,
        MsoSendToBack = 1,
        MsoBringForward = 2,
        MsoSendBackward = 3,
        MsoBringInFrontOfText = 4,
        MsoSendBehindText = 5
    }
}
