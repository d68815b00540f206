/*
 * Names six stacking-order commands, numbered 0 to 5 in declaration order.
 */
namespace garriTra.Plugins.DesignTools.ViewModels.ZOrder
{
    public enum MsoZOrderCmd
    {
        msoBringToFront,
        msoSendToBack,
        msoBringForward,
        msoSendBackward,
        msoBringInFrontOfText,
        msoSendBehindText
    }
}
