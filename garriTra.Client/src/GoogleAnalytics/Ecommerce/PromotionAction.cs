/*
 * Names the two ways a promotion is acted on: clicked or viewed.
 */
#nullable disable

namespace GoogleAnalytics.Ecommerce
{
    public enum PromotionAction
    {
        Click,
        View,
    }
}
