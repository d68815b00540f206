#pragma warning disable 1591

namespace garriTra.Plugins.DesignTools.Properties {
    using System;
    
    
    /// <summary>
    /// Provides strongly-typed string constants for the names of resources in the Resources class.
    /// </summary>
    public class ResourcesKeys {
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Alignment = "DesignToolsKind_Alignment";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Clipboard = "DesignToolsKind_Clipboard";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Content = "DesignToolsKind_Content";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Dock = "DesignToolsKind_Dock";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Margin = "DesignToolsKind_Margin";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Position = "DesignToolsKind_Position";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Rotation = "DesignToolsKind_Rotation";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Selection = "DesignToolsKind_Selection";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_ShapeFormat = "DesignToolsKind_ShapeFormat";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Size = "DesignToolsKind_Size";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Split = "DesignToolsKind_Split";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsKind_Vector = "DesignToolsKind_Vector";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsSettings_IsHeaderVisible = "DesignToolsSettings_IsHeaderVisible";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsSettings_IsHelpVisible = "DesignToolsSettings_IsHelpVisible";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsSettings_Title = "DesignToolsSettings_Title";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignToolsSettings_Visibility = "DesignToolsSettings_Visibility";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_AlignBottom = "DesignTools_AlignBottom";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_AlignCenter = "DesignTools_AlignCenter";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_AlignLeft = "DesignTools_AlignLeft";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_AlignMiddle = "DesignTools_AlignMiddle";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_AlignRight = "DesignTools_AlignRight";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_AlignToObjects = "DesignTools_AlignToObjects";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_AlignTop = "DesignTools_AlignTop";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_AlignToSlide = "DesignTools_AlignToSlide";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_AutoShapeToFreeform = "DesignTools_AutoShapeToFreeform";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_CentimeterUnit = "DesignTools_CentimeterUnit";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ClearText = "DesignTools_ClearText";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_CombineCharacters = "DesignTools_CombineCharacters";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_CombineParagraphs = "DesignTools_CombineParagraphs";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_CopyShapes = "DesignTools_CopyShapes";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_DistributeHorizontal = "DesignTools_DistributeHorizontal";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_DistributeVertical = "DesignTools_DistributeVertical";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_DockBottom = "DesignTools_DockBottom";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_DockLeft = "DesignTools_DockLeft";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_DockRight = "DesignTools_DockRight";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_DockTop = "DesignTools_DockTop";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ExchangePosition = "DesignTools_ExchangePosition";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ExpandSameHeight = "DesignTools_ExpandSameHeight";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ExpandSameSize = "DesignTools_ExpandSameSize";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ExpandSameWidth = "DesignTools_ExpandSameWidth";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_FlipHorizontal = "DesignTools_FlipHorizontal";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_FlipVertical = "DesignTools_FlipVertical";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Group = "DesignTools_Group";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Height = "DesignTools_Height";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_HideSelectedShapes = "DesignTools_HideSelectedShapes";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_IntersectShapesToSlide = "DesignTools_IntersectShapesToSlide";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_MarginBottom = "DesignTools_MarginBottom";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_MarginLeft = "DesignTools_MarginLeft";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_MarginRight = "DesignTools_MarginRight";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_MarginTop = "DesignTools_MarginTop";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_MergeShapeCombine = "DesignTools_MergeShapeCombine";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_MergeShapeFragment = "DesignTools_MergeShapeFragment";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_MergeShapeIntersect = "DesignTools_MergeShapeIntersect";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_MergeShapeSubtract = "DesignTools_MergeShapeSubtract";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_MergeShapeUnion = "DesignTools_MergeShapeUnion";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_PasteShapes = "DesignTools_PasteShapes";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ReleaseCompoundPath = "DesignTools_ReleaseCompoundPath";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_RemoveAll = "DesignTools_RemoveAll";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_RepositionBottom = "DesignTools_RepositionBottom";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_RepositionCenter = "DesignTools_RepositionCenter";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_RepositionLeft = "DesignTools_RepositionLeft";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_RepositionMiddle = "DesignTools_RepositionMiddle";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_RepositionRight = "DesignTools_RepositionRight";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_RepositionTop = "DesignTools_RepositionTop";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ResetAll = "DesignTools_ResetAll";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ResizeToSameBottom = "DesignTools_ResizeToSameBottom";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ResizeToSameHeight = "DesignTools_ResizeToSameHeight";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ResizeToSameLeft = "DesignTools_ResizeToSameLeft";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ResizeToSameRight = "DesignTools_ResizeToSameRight";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ResizeToSameSize = "DesignTools_ResizeToSameSize";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ResizeToSameTop = "DesignTools_ResizeToSameTop";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ResizeToSameWidth = "DesignTools_ResizeToSameWidth";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_RotateLeft = "DesignTools_RotateLeft";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_RotateRight = "DesignTools_RotateRight";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ShowAllShapes = "DesignTools_ShowAllShapes";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ShowSelectionPane = "DesignTools_ShowSelectionPane";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ShowSmartSelect = "DesignTools_ShowSmartSelect";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_SplitIntoCharacters = "DesignTools_SplitIntoCharacters";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_SplitIntoParagraphs = "DesignTools_SplitIntoParagraphs";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_TextToVector = "DesignTools_TextToVector";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_1 = "DesignTools_Tutorial_Tip_1";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_10 = "DesignTools_Tutorial_Tip_10";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_2 = "DesignTools_Tutorial_Tip_2";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_3 = "DesignTools_Tutorial_Tip_3";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_4 = "DesignTools_Tutorial_Tip_4";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_5 = "DesignTools_Tutorial_Tip_5";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_6 = "DesignTools_Tutorial_Tip_6";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_7 = "DesignTools_Tutorial_Tip_7";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_8 = "DesignTools_Tutorial_Tip_8";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Tutorial_Tip_9 = "DesignTools_Tutorial_Tip_9";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Ungroup = "DesignTools_Ungroup";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_Width = "DesignTools_Width";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_WrapText = "DesignTools_WrapText";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ZOrderBringForward = "DesignTools_ZOrderBringForward";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ZOrderBringToFront = "DesignTools_ZOrderBringToFront";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ZOrderSendBackward = "DesignTools_ZOrderSendBackward";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string DesignTools_ZOrderSendToBack = "DesignTools_ZOrderSendToBack";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string MsoAutoSize_MsoAutoSizeNone = "MsoAutoSize_MsoAutoSizeNone";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string MsoAutoSize_MsoAutoSizeNone_ToolTip = "MsoAutoSize_MsoAutoSizeNone_ToolTip";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string MsoAutoSize_MsoAutoSizeShapeToFitText = "MsoAutoSize_MsoAutoSizeShapeToFitText";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string MsoAutoSize_MsoAutoSizeShapeToFitText_ToolTip = "MsoAutoSize_MsoAutoSizeShapeToFitText_ToolTip";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string MsoAutoSize_MsoAutoSizeTextToFitShape = "MsoAutoSize_MsoAutoSizeTextToFitShape";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string MsoAutoSize_MsoAutoSizeTextToFitShape_ToolTip = "MsoAutoSize_MsoAutoSizeTextToFitShape_ToolTip";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string RibbonButtonDesignToolsSettings_Label = "RibbonButtonDesignToolsSettings_Label";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string RibbonButtonDesignTools_Label = "RibbonButtonDesignTools_Label";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string Unit_Centimeter = "Unit_Centimeter";
        
        /// <summary>
        /// Key used to fetch resource for name System.String.
        /// </summary>
        public const string Unit_Inch = "Unit_Inch";
    }
}

#pragma warning restore 1591
