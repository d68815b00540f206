namespace garriTra.Plugins.AddRemoveWatermark.Properties {
    /// <summary>
    /// Each constant equals the name of a bitmap in ResourcesEx, so a renamed resource must be
    /// renamed here too.
    /// </summary>
    public class ResourcesExKeys {
        public const string AddRemoveWatermark_Tutorial_1 = "AddRemoveWatermark_Tutorial_1";
        public const string RibbonButtonAddRemoveWatermark_Image = "RibbonButtonAddRemoveWatermark_Image";
    }
}
