/*
 * Lists the ecommerce action kinds, from adding an item through purchase, refund and removal.
 */
#nullable disable

namespace GoogleAnalytics.Ecommerce
{
    public enum ActionEnum
    {
        Add,
        Checkout,
        CheckoutOption,
        Click,
        Detail,
        Purchase,
        Refund,
        Remove,
    }
}
