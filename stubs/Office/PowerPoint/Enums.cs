// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): the Pp* enums this
// tree uses, with the numeric values of PowerPoint's type library.
namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares Pp enums with the type library's numbers, so casts to and from int and values
    /// stored as numbers line up with PowerPoint's. Some of these enums list fewer members than the
    /// interop assembly. A number with no member here still casts, but it has no name, so ToString
    /// gives the bare digits.
    /// </summary>
    public enum PpAlertLevel
    {
        ppAlertsNone = 1,
        ppAlertsAll = 2,
    }

    public enum PpAutoSize
    {
        ppAutoSizeMixed = -2,
        ppAutoSizeNone = 0,
        ppAutoSizeShapeToFitText = 1,
    }

    public enum PpEntryEffect
    {
        /// <summary>
        /// The interop enum also lists PowerPoint's many entry effects. This stub keeps only Mixed
        /// and None, so any other effect number cast to it has no name here.
        /// </summary>
        ppEffectMixed = -2,
        ppEffectNone = 0,
    }

    public enum PpExportMode
    {
        ppRelativeToSlide = 1,
        ppClipRelativeToSlide = 2,
        ppScaleToFit = 3,
        ppScaleXY = 4,
    }

    public enum PpGuideOrientation
    {
        ppHorizontalGuide = 1,
        ppVerticalGuide = 2,
    }

    public enum PpMediaTaskStatus
    {
        ppMediaTaskStatusNone = 0,
        ppMediaTaskStatusInProgress = 1,
        ppMediaTaskStatusQueued = 2,
        ppMediaTaskStatusDone = 3,
        ppMediaTaskStatusFailed = 4,
    }

    public enum PpPasteDataType
    {
        ppPasteDefault = 0,
        ppPasteBitmap = 1,
        ppPasteEnhancedMetafile = 2,
        ppPasteMetafilePicture = 3,
        ppPasteGIF = 4,
        ppPasteJPG = 5,
        ppPastePNG = 6,
        ppPasteText = 7,
        ppPasteHTML = 8,
        ppPasteRTF = 9,
        ppPasteOLEObject = 10,
        ppPasteShape = 11,
    }

    public enum PpPlaceholderType
    {
        ppPlaceholderMixed = -2,
        ppPlaceholderTitle = 1,
        ppPlaceholderBody = 2,
        ppPlaceholderCenterTitle = 3,
        ppPlaceholderSubtitle = 4,
        ppPlaceholderVerticalTitle = 5,
        ppPlaceholderVerticalBody = 6,
        ppPlaceholderObject = 7,
        ppPlaceholderChart = 8,
        ppPlaceholderBitmap = 9,
        ppPlaceholderMediaClip = 10,
        ppPlaceholderOrgChart = 11,
        ppPlaceholderTable = 12,
        ppPlaceholderSlideNumber = 13,
        ppPlaceholderHeader = 14,
        ppPlaceholderFooter = 15,
        ppPlaceholderDate = 16,
        ppPlaceholderVerticalObject = 17,
        ppPlaceholderPicture = 18,
    }

    public enum PpRemoveDocInfoType
    {
        ppRDIComments = 1,
        ppRDIRemovePersonalInformation = 4,
        ppRDIDocumentProperties = 8,
        ppRDIDocumentWorkspace = 10,
        ppRDIInkAnnotations = 11,
        ppRDIPublishPath = 13,
        ppRDIDocumentServerProperties = 14,
        ppRDIDocumentManagementPolicy = 15,
        ppRDIContentType = 16,
        ppRDISlideUpdateInformation = 17,
        ppRDIAll = 99,
    }

    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1,
        ppSaveAsTemplate = 5,
        ppSaveAsRTF = 6,
        ppSaveAsShow = 7,
        ppSaveAsAddIn = 8,
        ppSaveAsDefault = 11,
        ppSaveAsHTML = 12,
        ppSaveAsGIF = 16,
        ppSaveAsJPG = 17,
        ppSaveAsPNG = 18,
        ppSaveAsBMP = 19,
        ppSaveAsTIF = 21,
        ppSaveAsEMF = 23,
        ppSaveAsOpenXMLPresentation = 24,
        ppSaveAsOpenXMLPresentationMacroEnabled = 25,
        ppSaveAsOpenXMLTemplate = 26,
        ppSaveAsOpenXMLShow = 28,
        ppSaveAsPDF = 32,
        ppSaveAsXPS = 33,
        ppSaveAsWMV = 37,
        ppSaveAsMP4 = 39,
    }

    public enum PpSelectionType
    {
        ppSelectionNone = 0,
        ppSelectionSlides = 1,
        ppSelectionShapes = 2,
        ppSelectionText = 3,
    }

    public enum PpShapeFormat
    {
        ppShapeFormatGIF = 0,
        ppShapeFormatJPG = 1,
        ppShapeFormatPNG = 2,
        ppShapeFormatBMP = 3,
        ppShapeFormatWMF = 4,
        ppShapeFormatEMF = 5,
        ppShapeFormatSVG = 6,
    }

    /// <summary>
    /// The interop enum has further layouts, numbered from 13 upward besides 32, that this stub
    /// leaves out. A layout read back as one of those numbers has no member here.
    /// </summary>
    public enum PpSlideLayout
    {
        ppLayoutMixed = -2,
        ppLayoutTitle = 1,
        ppLayoutText = 2,
        ppLayoutTwoColumnText = 3,
        ppLayoutTable = 4,
        ppLayoutTextAndChart = 5,
        ppLayoutChartAndText = 6,
        ppLayoutOrgchart = 7,
        ppLayoutChart = 8,
        ppLayoutTextAndClipart = 9,
        ppLayoutClipartAndText = 10,
        ppLayoutTitleOnly = 11,
        ppLayoutBlank = 12,
        ppLayoutCustom = 32,
    }

    public enum PpViewType
    {
        ppViewSlide = 1,
        ppViewSlideMaster = 2,
        ppViewNotesPage = 3,
        ppViewHandoutMaster = 4,
        ppViewNotesMaster = 5,
        ppViewOutline = 6,
        ppViewSlideSorter = 7,
        ppViewTitleMaster = 8,
        ppViewNormal = 9,
        ppViewPrintPreview = 10,
        ppViewThumbnails = 11,
        ppViewMasterThumbnails = 12,
    }

    public enum PpWindowState
    {
        ppWindowNormal = 1,
        ppWindowMinimized = 2,
        ppWindowMaximized = 3,
    }

    public enum PpBorderType
    {
        ppBorderTop = 1,
        ppBorderLeft = 2,
        ppBorderBottom = 3,
        ppBorderRight = 4,
        ppBorderDiagonalDown = 5,
        ppBorderDiagonalUp = 6,
    }
}
