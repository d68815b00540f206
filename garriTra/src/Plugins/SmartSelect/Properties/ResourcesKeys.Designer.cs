namespace garriTra.Plugins.SmartSelect.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for single key.
    /// </summary>
    public class ResourcesKeys {

        public const string RibbonButtonSmartSelect_Label = "RibbonButtonSmartSelect_Label";

        public const string SmartSelect_Deselect = "SmartSelect_Deselect";

        public const string SmartSelect_EmptyDescription = "SmartSelect_EmptyDescription";

        public const string SmartSelect_EmptyTitle = "SmartSelect_EmptyTitle";

        public const string SmartSelect_Inverse = "SmartSelect_Inverse";

        public const string SmartSelect_Select = "SmartSelect_Select";

        public const string SmartSelect_SelectKindHeader = "SmartSelect_SelectKindHeader";

        public const string SmartSelect_Tolerance = "SmartSelect_Tolerance";

        public const string SmartShapeStyle_AutoShapeType = "SmartShapeStyle_AutoShapeType";

        public const string SmartShapeStyle_AutoShapeType_ToolTip = "SmartShapeStyle_AutoShapeType_ToolTip";

        public const string SmartShapeStyle_FillForeColor = "SmartShapeStyle_FillForeColor";

        public const string SmartShapeStyle_FillType = "SmartShapeStyle_FillType";

        public const string SmartShapeStyle_FillType_ToolTip = "SmartShapeStyle_FillType_ToolTip";

        public const string SmartShapeStyle_LineColor = "SmartShapeStyle_LineColor";

        public const string SmartShapeStyle_LineWeight = "SmartShapeStyle_LineWeight";

        public const string SmartShapeStyle_Opacity = "SmartShapeStyle_Opacity";

        public const string SmartShapeStyle_TextColor = "SmartShapeStyle_TextColor";
    }
}
