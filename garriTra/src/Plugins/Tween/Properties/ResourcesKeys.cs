#pragma warning disable 1591

namespace garriTra.Plugins.Tween.Properties {
    
    
    /// <summary>
    ///   Содержит строго типизированные ключи ресурсов.
    /// </summary>
    public class ResourcesKeys {
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Adjustments.
        /// </summary>
        public const string GroupType_Adjustments = "GroupType_Adjustments";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Positioning.
        /// </summary>
        public const string GroupType_Base = "GroupType_Base";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Fill.
        /// </summary>
        public const string GroupType_Fill = "GroupType_Fill";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Glow.
        /// </summary>
        public const string GroupType_Glow = "GroupType_Glow";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Lines &amp; Colors.
        /// </summary>
        public const string GroupType_Line = "GroupType_Line";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Reflection.
        /// </summary>
        public const string GroupType_Reflection = "GroupType_Reflection";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Shadow.
        /// </summary>
        public const string GroupType_Shadow = "GroupType_Shadow";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Soft Edges.
        /// </summary>
        public const string GroupType_SoftEdge = "GroupType_SoftEdge";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Title &amp; Text.
        /// </summary>
        public const string GroupType_Text = "GroupType_Text";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Three-D Bevel.
        /// </summary>
        public const string GroupType_ThreeDBevel = "GroupType_ThreeDBevel";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Three-D Contour.
        /// </summary>
        public const string GroupType_ThreeDContour = "GroupType_ThreeDContour";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Three-D Extrusion.
        /// </summary>
        public const string GroupType_ThreeDExtrusion = "GroupType_ThreeDExtrusion";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Three-D Rotation.
        /// </summary>
        public const string GroupType_ThreeDRotation = "GroupType_ThreeDRotation";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Three-D View.
        /// </summary>
        public const string GroupType_ThreeDView = "GroupType_ThreeDView";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Vector Points.
        /// </summary>
        public const string GroupType_Vector = "GroupType_Vector";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Adjustments:.
        /// </summary>
        public const string PropertyType_Adjustments = "PropertyType_Adjustments";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Height:.
        /// </summary>
        public const string PropertyType_BaseHeight = "PropertyType_BaseHeight";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Left:.
        /// </summary>
        public const string PropertyType_BaseLeft = "PropertyType_BaseLeft";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Rotation:.
        /// </summary>
        public const string PropertyType_BaseRotation = "PropertyType_BaseRotation";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Top:.
        /// </summary>
        public const string PropertyType_BaseTop = "PropertyType_BaseTop";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Width:.
        /// </summary>
        public const string PropertyType_BaseWidth = "PropertyType_BaseWidth";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Color:.
        /// </summary>
        public const string PropertyType_FillColor = "PropertyType_FillColor";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Transparency:.
        /// </summary>
        public const string PropertyType_FillTransparency = "PropertyType_FillTransparency";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Color:.
        /// </summary>
        public const string PropertyType_GlowColor = "PropertyType_GlowColor";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Size:.
        /// </summary>
        public const string PropertyType_GlowSize = "PropertyType_GlowSize";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Transparency:.
        /// </summary>
        public const string PropertyType_GlowTransparency = "PropertyType_GlowTransparency";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Color:.
        /// </summary>
        public const string PropertyType_LineColor = "PropertyType_LineColor";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Transparency:.
        /// </summary>
        public const string PropertyType_LineTransparency = "PropertyType_LineTransparency";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Weight:.
        /// </summary>
        public const string PropertyType_LineWeight = "PropertyType_LineWeight";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Blur:.
        /// </summary>
        public const string PropertyType_ReflectionBlur = "PropertyType_ReflectionBlur";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Distance:.
        /// </summary>
        public const string PropertyType_ReflectionDistance = "PropertyType_ReflectionDistance";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Size:.
        /// </summary>
        public const string PropertyType_ReflectionSize = "PropertyType_ReflectionSize";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Transparency:.
        /// </summary>
        public const string PropertyType_ReflectionTransparency = "PropertyType_ReflectionTransparency";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Blur:.
        /// </summary>
        public const string PropertyType_ShadowBlur = "PropertyType_ShadowBlur";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Color:.
        /// </summary>
        public const string PropertyType_ShadowColor = "PropertyType_ShadowColor";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную OffsetX:.
        /// </summary>
        public const string PropertyType_ShadowOffsetX = "PropertyType_ShadowOffsetX";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную OffsetY:.
        /// </summary>
        public const string PropertyType_ShadowOffsetY = "PropertyType_ShadowOffsetY";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Size:.
        /// </summary>
        public const string PropertyType_ShadowSize = "PropertyType_ShadowSize";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Transparency:.
        /// </summary>
        public const string PropertyType_ShadowTransparency = "PropertyType_ShadowTransparency";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Radius:.
        /// </summary>
        public const string PropertyType_SoftEdgeRadius = "PropertyType_SoftEdgeRadius";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Color:.
        /// </summary>
        public const string PropertyType_TextColor = "PropertyType_TextColor";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Size:.
        /// </summary>
        public const string PropertyType_TextSize = "PropertyType_TextSize";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную BottomDepth:.
        /// </summary>
        public const string PropertyType_ThreeDBevelBottomDepth = "PropertyType_ThreeDBevelBottomDepth";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную BottomInset:.
        /// </summary>
        public const string PropertyType_ThreeDBevelBottomInset = "PropertyType_ThreeDBevelBottomInset";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную TopDepth:.
        /// </summary>
        public const string PropertyType_ThreeDBevelTopDepth = "PropertyType_ThreeDBevelTopDepth";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную TopInset:.
        /// </summary>
        public const string PropertyType_ThreeDBevelTopInset = "PropertyType_ThreeDBevelTopInset";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Color:.
        /// </summary>
        public const string PropertyType_ThreeDContourColor = "PropertyType_ThreeDContourColor";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Width:.
        /// </summary>
        public const string PropertyType_ThreeDContourWidth = "PropertyType_ThreeDContourWidth";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Color:.
        /// </summary>
        public const string PropertyType_ThreeDExtrusionColor = "PropertyType_ThreeDExtrusionColor";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Depth:.
        /// </summary>
        public const string PropertyType_ThreeDExtrusionDepth = "PropertyType_ThreeDExtrusionDepth";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную FieldOfView:.
        /// </summary>
        public const string PropertyType_ThreeDFieldOfView = "PropertyType_ThreeDFieldOfView";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную LightAngle:.
        /// </summary>
        public const string PropertyType_ThreeDLightAngle = "PropertyType_ThreeDLightAngle";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную RotationX:.
        /// </summary>
        public const string PropertyType_ThreeDRotationX = "PropertyType_ThreeDRotationX";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную RotationY:.
        /// </summary>
        public const string PropertyType_ThreeDRotationY = "PropertyType_ThreeDRotationY";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную RotationZ:.
        /// </summary>
        public const string PropertyType_ThreeDRotationZ = "PropertyType_ThreeDRotationZ";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Position.Z:.
        /// </summary>
        public const string PropertyType_ThreeDZ = "PropertyType_ThreeDZ";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Vertices:.
        /// </summary>
        public const string PropertyType_VectorNodes = "PropertyType_VectorNodes";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Tween.
        /// </summary>
        public const string RibbonButtonTween_Label = "RibbonButtonTween_Label";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Add these to favourite animations?.
        /// </summary>
        public const string Tween_AddAnimationsHeader = "Tween_AddAnimationsHeader";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Advanced Mode:.
        /// </summary>
        public const string Tween_AdvancedModeHeader = "Tween_AdvancedModeHeader";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Animation Duration (ms).
        /// </summary>
        public const string Tween_AnimationDuration = "Tween_AnimationDuration";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Select one or two shapes to activate Tween.
        /// </summary>
        public const string Tween_EmptyDescription = "Tween_EmptyDescription";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную This shape is not supported.
        /// </summary>
        public const string Tween_EmptyTitle = "Tween_EmptyTitle";
        
        /// <summary>
        ///   Ищет локализованную строку, подобную Amount of tweens:.
        /// </summary>
        public const string Tween_TweensCountHeader = "Tween_TweensCountHeader";
    }
}
#pragma warning restore 1591
