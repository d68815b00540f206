/*
 * Holds one string key constant whose value repeats its own name.
 */
namespace garriTra.Plugins.JoinImages.Properties
{
    public class ResourcesExKeys
    {
        public const string RibbonButtonJoinImages_Image = "RibbonButtonJoinImages_Image";
    }
}
