namespace garriTra.Plugins.AddRemoveWatermark.Properties {
    /// <summary>
    /// Each constant equals a string key in Resources; keep names and values identical when a text
    /// is added or renamed.
    /// </summary>
    public class ResourcesKeys {
        public const string AddRemoveWatermarkKind_AddWatermark = "AddRemoveWatermarkKind_AddWatermark";
        public const string AddRemoveWatermarkKind_RemoveWatermark = "AddRemoveWatermarkKind_RemoveWatermark";
        public const string AddRemoveWatermark_AddWatermarkEmptyDescription = "AddRemoveWatermark_AddWatermarkEmptyDescription";
        public const string AddRemoveWatermark_AddWatermarkEmptyTitle = "AddRemoveWatermark_AddWatermarkEmptyTitle";
        public const string AddRemoveWatermark_ReadFromSelection = "AddRemoveWatermark_ReadFromSelection";
        public const string AddRemoveWatermark_ReDetectWatermark = "AddRemoveWatermark_ReDetectWatermark";
        public const string AddRemoveWatermark_RemoveWatermarkEmptyDescription = "AddRemoveWatermark_RemoveWatermarkEmptyDescription";
        public const string AddRemoveWatermark_RemoveWatermarkEmptyTitle = "AddRemoveWatermark_RemoveWatermarkEmptyTitle";
        public const string AddRemoveWatermark_ReReadFromSelection = "AddRemoveWatermark_ReReadFromSelection";
        public const string AddRemoveWatermark_SelectShapeFirst = "AddRemoveWatermark_SelectShapeFirst";
        public const string AddRemoveWatermark_ShapeIsNotSupported = "AddRemoveWatermark_ShapeIsNotSupported";
        public const string AddRemoveWatermark_WatermarkDeleteInfo = "AddRemoveWatermark_WatermarkDeleteInfo";
        public const string RibbonButtonAddRemoveWatermark_Label = "RibbonButtonAddRemoveWatermark_Label";
    }
}
