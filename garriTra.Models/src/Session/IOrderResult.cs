/*
 * The result of an order: a link string, and whether that link is of kind Embed, System or None.
 */
namespace garriTra.Models.Session
{
    public enum OrderLinkKind
    {
        Embed,
        System,
        None
    }

    public interface IOrderResult
    {
        string Link { get; }
        OrderLinkKind Type { get; }
    }
}
