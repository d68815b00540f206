// Stand-in for Office.Core (part of the Office interop assemblies): the Mso* enums this tree uses,
// with the numeric values of Office's type library.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1,
        msoTriStateToggle = -3,
        msoTriStateMixed = -2,
    }

    public enum MsoAlignCmd
    {
        msoAlignLefts = 0,
        msoAlignCenters = 1,
        msoAlignRights = 2,
        msoAlignTops = 3,
        msoAlignMiddles = 4,
        msoAlignBottoms = 5,
    }

    public enum MsoDistributeCmd
    {
        msoDistributeHorizontally = 0,
        msoDistributeVertically = 1,
    }

    public enum MsoZOrderCmd
    {
        msoBringToFront = 0,
        msoSendToBack = 1,
        msoBringForward = 2,
        msoSendBackward = 3,
        msoBringInFrontOfText = 4,
        msoSendBehindText = 5,
    }

    public enum MsoFlipCmd
    {
        msoFlipHorizontal = 0,
        msoFlipVertical = 1,
    }

    public enum MsoMergeCmd
    {
        msoMergeUnion = 1,
        msoMergeCombine = 2,
        msoMergeIntersect = 3,
        msoMergeSubtract = 4,
        msoMergeFragment = 5,
    }

    public enum MsoShapeType
    {
        msoShapeTypeMixed = -2,
        msoAutoShape = 1,
        msoCallout = 2,
        msoChart = 3,
        msoComment = 4,
        msoFreeform = 5,
        msoGroup = 6,
        msoEmbeddedOLEObject = 7,
        msoFormControl = 8,
        msoLine = 9,
        msoLinkedOLEObject = 10,
        msoLinkedPicture = 11,
        msoOLEControlObject = 12,
        msoPicture = 13,
        msoPlaceholder = 14,
        msoTextEffect = 15,
        msoMedia = 16,
        msoTextBox = 17,
        msoScriptAnchor = 18,
        msoTable = 19,
        msoCanvas = 20,
        msoDiagram = 21,
        msoInk = 22,
        msoInkComment = 23,
        msoSmartArt = 24,
        msoSlicer = 25,
        msoWebVideo = 26,
        msoContentApp = 27,
        msoGraphic = 28,
        msoLinkedGraphic = 29,
        mso3DModel = 30,
        msoLinked3DModel = 31,
    }

    /// <summary>
    /// Office's type library also names the flowchart shapes (61 to 88) and the action buttons (125
    /// to 136), which this stub leaves out; such a value read from Office still converts to this
    /// enum, only without a name.
    /// </summary>
    public enum MsoAutoShapeType
    {
        msoShapeMixed = -2,
        msoShapeNotPrimitive = 138,
        msoShapeRectangle = 1,
        msoShapeParallelogram = 2,
        msoShapeTrapezoid = 3,
        msoShapeDiamond = 4,
        msoShapeRoundedRectangle = 5,
        msoShapeOctagon = 6,
        msoShapeIsoscelesTriangle = 7,
        msoShapeRightTriangle = 8,
        msoShapeOval = 9,
        msoShapeHexagon = 10,
        msoShapeCross = 11,
        msoShapeRegularPentagon = 12,
        msoShapeCan = 13,
        msoShapeCube = 14,
        msoShapeBevel = 15,
        msoShapeFoldedCorner = 16,
        msoShapeSmileyFace = 17,
        msoShapeDonut = 18,
        msoShapeNoSymbol = 19,
        msoShapeBlockArc = 20,
        msoShapeHeart = 21,
        msoShapeLightningBolt = 22,
        msoShapeSun = 23,
        msoShapeMoon = 24,
        msoShapeArc = 25,
        msoShapeDoubleBracket = 26,
        msoShapeDoubleBrace = 27,
        msoShapePlaque = 28,
        msoShapeLeftBracket = 29,
        msoShapeRightBracket = 30,
        msoShapeLeftBrace = 31,
        msoShapeRightBrace = 32,
        msoShapeRightArrow = 33,
        msoShapeLeftArrow = 34,
        msoShapeUpArrow = 35,
        msoShapeDownArrow = 36,
        msoShapeLeftRightArrow = 37,
        msoShapeUpDownArrow = 38,
        msoShapeCircularArrow = 60,
        msoShapeChevron = 52,
        msoShapePentagon = 51,
        msoShapePie = 142,
        msoShapeChord = 161,
        msoShapeQuadArrow = 39,
        msoShapeLeftRightUpArrow = 40,
        msoShapeBentArrow = 41,
        msoShapeUTurnArrow = 42,
        msoShapeLeftUpArrow = 43,
        msoShapeBentUpArrow = 44,
        msoShapeCurvedRightArrow = 45,
        msoShapeCurvedLeftArrow = 46,
        msoShapeCurvedUpArrow = 47,
        msoShapeCurvedDownArrow = 48,
        msoShapeStripedRightArrow = 49,
        msoShapeNotchedRightArrow = 50,
        msoShapeRightArrowCallout = 53,
        msoShapeLeftArrowCallout = 54,
        msoShapeUpArrowCallout = 55,
        msoShapeDownArrowCallout = 56,
        msoShapeLeftRightArrowCallout = 57,
        msoShapeUpDownArrowCallout = 58,
        msoShapeQuadArrowCallout = 59,
        msoShape4pointStar = 91,
        msoShape5pointStar = 92,
        msoShape8pointStar = 93,
        msoShape16pointStar = 94,
        msoShape24pointStar = 95,
        msoShape32pointStar = 96,
        msoShapeUpRibbon = 97,
        msoShapeDownRibbon = 98,
        msoShapeCurvedUpRibbon = 99,
        msoShapeCurvedDownRibbon = 100,
        msoShapeVerticalScroll = 101,
        msoShapeHorizontalScroll = 102,
        msoShapeWave = 103,
        msoShapeDoubleWave = 104,
        msoShapeRectangularCallout = 105,
        msoShapeRoundedRectangularCallout = 106,
        msoShapeOvalCallout = 107,
        msoShapeCloudCallout = 108,
        msoShapeLineCallout1 = 109,
        msoShapeLineCallout2 = 110,
        msoShapeLineCallout3 = 111,
        msoShapeLineCallout4 = 112,
        msoShapeLineCallout1AccentBar = 113,
        msoShapeLineCallout2AccentBar = 114,
        msoShapeLineCallout3AccentBar = 115,
        msoShapeLineCallout4AccentBar = 116,
        msoShapeLineCallout1NoBorder = 117,
        msoShapeLineCallout2NoBorder = 118,
        msoShapeLineCallout3NoBorder = 119,
        msoShapeLineCallout4NoBorder = 120,
        msoShapeLineCallout1BorderandAccentBar = 121,
        msoShapeLineCallout2BorderandAccentBar = 122,
        msoShapeLineCallout3BorderandAccentBar = 123,
        msoShapeLineCallout4BorderandAccentBar = 124,
        msoShapeLeftRightRibbon = 140,
        msoShapeDiagonalStripe = 141,
        msoShapeNonIsoscelesTrapezoid = 143,
        msoShapeDecagon = 144,
        msoShapeHeptagon = 145,
        msoShapeStar6Point = 147,
        msoShapeStar7Point = 148,
        msoShapeStar10Point = 149,
        msoShapeStar12Point = 150,
        msoShapeRound1Rectangle = 151,
        msoShapeRound2SameRectangle = 152,
        msoShapeRound2DiagRectangle = 153,
        msoShapeSnipRoundRectangle = 154,
        msoShapeSnip1Rectangle = 155,
        msoShapeSnip2SameRectangle = 156,
        msoShapeSnip2DiagRectangle = 157,
        msoShapeFrame = 158,
        msoShapeHalfFrame = 159,
        msoShapeTear = 160,
        msoShapeCorner = 162,
        msoShapeMathPlus = 163,
        msoShapeMathMinus = 164,
        msoShapeMathMultiply = 165,
        msoShapeMathDivide = 166,
        msoShapeMathEqual = 167,
        msoShapeMathNotEqual = 168,
        msoShapeGear6 = 172,
        msoShapeGear9 = 173,
        msoShapeLeftCircularArrow = 176,
        msoShapeLeftRightCircularArrow = 177,
        msoShapeSwooshArrow = 178,
    }

    public enum MsoFillType
    {
        msoFillMixed = -2,
        msoFillSolid = 1,
        msoFillPatterned = 2,
        msoFillGradient = 3,
        msoFillTextured = 4,
        msoFillBackground = 5,
        msoFillPicture = 6,
    }

    public enum MsoColorType
    {
        msoColorTypeMixed = -2,
        msoColorTypeRGB = 1,
        msoColorTypeScheme = 2,
        msoColorTypeCMYK = 3,
        msoColorTypeCMS = 4,
        msoColorTypeInk = 5,
    }

    public enum MsoAutoSize
    {
        msoAutoSizeMixed = -2,
        msoAutoSizeNone = 0,
        msoAutoSizeShapeToFitText = 1,
        msoAutoSizeTextToFitShape = 2,
    }

    public enum MsoTextOrientation
    {
        msoTextOrientationMixed = -2,
        msoTextOrientationHorizontal = 1,
        msoTextOrientationUpward = 2,
        msoTextOrientationDownward = 3,
        msoTextOrientationVerticalFarEast = 4,
        msoTextOrientationVertical = 5,
        msoTextOrientationHorizontalRotatedFarEast = 6,
    }

    public enum MsoGradientStyle
    {
        msoGradientMixed = -2,
        msoGradientHorizontal = 1,
        msoGradientVertical = 2,
        msoGradientDiagonalUp = 3,
        msoGradientDiagonalDown = 4,
        msoGradientFromCorner = 5,
        msoGradientFromTitle = 6,
        msoGradientFromCenter = 7,
    }

    public enum MsoScaleFrom
    {
        msoScaleFromTopLeft = 0,
        msoScaleFromMiddle = 1,
        msoScaleFromBottomRight = 2,
    }

    public enum MsoSegmentType
    {
        msoSegmentLine = 0,
        msoSegmentCurve = 1,
    }

    public enum MsoEditingType
    {
        msoEditingAuto = 0,
        msoEditingCorner = 1,
        msoEditingSmooth = 2,
        msoEditingSymmetric = 3,
    }

    /// <summary>
    /// Office names msoReflectionType1 through msoReflectionType9, but this stub stops at 1, so
    /// presets 2 to 9 arrive here as unnamed values.
    /// </summary>
    public enum MsoReflectionType
    {
        msoReflectionTypeMixed = -2,
        msoReflectionTypeNone = 0,
        msoReflectionType1 = 1,
    }

    /// <summary>
    /// Office names msoSoftEdgeType1 through msoSoftEdgeType6, but this stub stops at 1.
    /// </summary>
    public enum MsoSoftEdgeType
    {
        msoSoftEdgeTypeMixed = -2,
        msoSoftEdgeTypeNone = 0,
        msoSoftEdgeType1 = 1,
    }

    /// <summary>
    /// Office defines many more shape and line style presets than the single one named here.
    /// </summary>
    public enum MsoShapeStyleIndex
    {
        msoShapeStyleMixed = -2,
        msoShapeStyleNotAPreset = 0,
        msoShapeStylePreset1 = 1,
    }

    /// <summary>
    /// Office defines many more preset text effect shapes than plain text.
    /// </summary>
    public enum MsoPresetTextEffectShape
    {
        msoTextEffectShapeMixed = -2,
        msoTextEffectShapePlainText = 1,
    }

    public enum MsoFontLanguageIndex
    {
        msoThemeLatin = 1,
        msoThemeComplexScript = 2,
        msoThemeEastAsian = 3,
    }

    public enum MsoAppLanguageID
    {
        msoLanguageIDInstall = 1,
        msoLanguageIDUI = 2,
        msoLanguageIDHelp = 3,
        msoLanguageIDExeMode = 4,
        msoLanguageIDUIPrevious = 5,
    }

    /// <summary>
    /// Office also names other control kinds, such as msoControlEdit (2) and msoControlDropdown
    /// (3), but this stub has only custom and button.
    /// </summary>
    public enum MsoControlType
    {
        msoControlCustom = 0,
        msoControlButton = 1,
    }

    public enum MsoThemeColorSchemeIndex
    {
        msoThemeDark1 = 1,
        msoThemeLight1 = 2,
        msoThemeDark2 = 3,
        msoThemeLight2 = 4,
        msoThemeAccent1 = 5,
        msoThemeAccent2 = 6,
        msoThemeAccent3 = 7,
        msoThemeAccent4 = 8,
        msoThemeAccent5 = 9,
        msoThemeAccent6 = 10,
        msoThemeHyperlink = 11,
        msoThemeFollowedHyperlink = 12,
    }

    public enum MsoThemeColorIndex
    {
        msoThemeColorMixed = -2,
        msoNotThemeColor = 0,
        msoThemeColorDark1 = 1,
        msoThemeColorLight1 = 2,
        msoThemeColorDark2 = 3,
        msoThemeColorLight2 = 4,
        msoThemeColorAccent1 = 5,
        msoThemeColorAccent2 = 6,
        msoThemeColorAccent3 = 7,
        msoThemeColorAccent4 = 8,
        msoThemeColorAccent5 = 9,
        msoThemeColorAccent6 = 10,
        msoThemeColorHyperlink = 11,
        msoThemeColorFollowedHyperlink = 12,
        msoThemeColorText1 = 13,
        msoThemeColorBackground1 = 14,
        msoThemeColorText2 = 15,
        msoThemeColorBackground2 = 16,
    }
}
