// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): shapes, shape
// collections and shape ranges, as this tree uses them.
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares shapes, shape collections, placeholders and shape ranges as plain interfaces with
    /// no COM attributes. Unlike the interop assembly's, a live PowerPoint object cannot be cast to
    /// them, so only this tree's own classes can implement them. Shape and ShapeRange repeat the
    /// same members so that code can act on one shape or a selection alike, with ShapeRange adding
    /// group, align, distribute and merge.
    /// </summary>
    public interface Shapes : IEnumerable
    {
        int Count { get; }
        Application Application { get; }
        object Parent { get; }
        [IndexerName("_Default")]
        Shape this[object Index] { get; }
        Shape Item(object Index);
        /// <summary>
        /// Here the default for Index is null. In the interop assembly, Index is optional with no
        /// default value, so an omitted argument reaches PowerPoint as missing, and PowerPoint then
        /// returns a range of every shape in the collection.
        /// </summary>
        ShapeRange Range(object Index = null);
        Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height);
        Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height);
        Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1);
        Shape AddLine(float BeginX, float BeginY, float EndX, float EndY);
        Shape AddMediaObject2(string FileName, MsoTriState LinkToFile = MsoTriState.msoFalse, MsoTriState SaveWithDocument = MsoTriState.msoTrue, float Left = 0, float Top = 0, float Width = -1, float Height = -1);
        FreeformBuilder BuildFreeform(MsoEditingType EditingType, float X1, float Y1);
        ShapeRange Paste();
        ShapeRange PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteDefault, MsoTriState DisplayAsIcon = MsoTriState.msoFalse, string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse);
        Placeholders Placeholders { get; }
    }

    public interface FreeformBuilder
    {
        void AddNodes(MsoSegmentType SegmentType, MsoEditingType EditingType, float X1, float Y1, float X2 = 0, float Y2 = 0, float X3 = 0, float Y3 = 0);
        Shape ConvertToShape();
    }

    public interface Placeholders : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        Shape this[int Index] { get; }
        Shape Item(int Index);
    }

    public interface PlaceholderFormat
    {
        PpPlaceholderType Type { get; }
        MsoShapeType ContainedType { get; }
        string Name { get; set; }
    }

    public interface Shape
    {
        Application Application { get; }
        object Parent { get; }
        string Name { get; set; }
        int Id { get; }
        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        float Rotation { get; set; }
        int ZOrderPosition { get; }
        MsoShapeType Type { get; }
        MsoAutoShapeType AutoShapeType { get; set; }
        MsoTriState Visible { get; set; }
        MsoTriState LockAspectRatio { get; set; }
        MsoTriState HorizontalFlip { get; }
        MsoTriState VerticalFlip { get; }
        MsoTriState HasTextFrame { get; }
        TextFrame TextFrame { get; }
        TextFrame2 TextFrame2 { get; }
        FillFormat Fill { get; }
        LineFormat Line { get; }
        Tags Tags { get; }
        GroupShapes GroupItems { get; }
        Shape ParentGroup { get; }
        MsoTriState Child { get; }
        OLEFormat OLEFormat { get; }
        PlaceholderFormat PlaceholderFormat { get; }
        PictureFormat PictureFormat { get; }
        ShadowFormat Shadow { get; }
        TextEffectFormat TextEffect { get; }
        ShapeNodes Nodes { get; }
        AnimationSettings AnimationSettings { get; }
        MsoShapeStyleIndex ShapeStyle { get; set; }
        Adjustments Adjustments { get; }
        ThreeDFormat ThreeD { get; }
        GlowFormat Glow { get; }
        SoftEdgeFormat SoftEdge { get; }
        ReflectionFormat Reflection { get; }
        MsoTriState Connector { get; }
        ConnectorFormat ConnectorFormat { get; }
        MsoTriState HasChart { get; }
        Chart Chart { get; }
        MsoTriState HasTable { get; }
        Table Table { get; }
        MsoTriState HasSmartArt { get; }
        SmartArt SmartArt { get; }
        void PickUp();
        void Apply();
        void PickupAnimation();
        void ApplyAnimation();
        string AlternativeText { get; set; }
        string Title { get; set; }
        void Delete();
        ShapeRange Duplicate();
        void Select(MsoTriState Replace = MsoTriState.msoTrue);
        ShapeRange Ungroup();
        void ZOrder(MsoZOrderCmd ZOrderCmd);
        void Flip(MsoFlipCmd FlipCmd);
        void Copy();
        void Cut();
        void IncrementLeft(float Increment);
        void IncrementTop(float Increment);
        void IncrementRotation(float Increment);
        void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft);
        void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft);
        void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppRelativeToSlide);
    }

    public interface GroupShapes : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        Shape this[object Index] { get; }
        Shape Item(object Index);
        ShapeRange Range(object Index);
    }

    public interface ShapeRange : IEnumerable
    {
        int Count { get; }
        Application Application { get; }
        object Parent { get; }
        [IndexerName("_Default")]
        Shape this[object Index] { get; }
        Shape Item(object Index);
        string Name { get; set; }
        int Id { get; }
        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        float Rotation { get; set; }
        int ZOrderPosition { get; }
        MsoShapeType Type { get; }
        MsoAutoShapeType AutoShapeType { get; set; }
        MsoTriState Visible { get; set; }
        MsoTriState LockAspectRatio { get; set; }
        MsoTriState HorizontalFlip { get; }
        MsoTriState VerticalFlip { get; }
        MsoTriState HasTextFrame { get; }
        TextFrame TextFrame { get; }
        TextFrame2 TextFrame2 { get; }
        FillFormat Fill { get; }
        LineFormat Line { get; }
        Tags Tags { get; }
        GroupShapes GroupItems { get; }
        Shape ParentGroup { get; }
        MsoTriState Child { get; }
        PictureFormat PictureFormat { get; }
        ShadowFormat Shadow { get; }
        TextEffectFormat TextEffect { get; }
        ShapeNodes Nodes { get; }
        AnimationSettings AnimationSettings { get; }
        MsoShapeStyleIndex ShapeStyle { get; set; }
        Adjustments Adjustments { get; }
        ThreeDFormat ThreeD { get; }
        GlowFormat Glow { get; }
        SoftEdgeFormat SoftEdge { get; }
        ReflectionFormat Reflection { get; }
        MsoTriState Connector { get; }
        ConnectorFormat ConnectorFormat { get; }
        MsoTriState HasChart { get; }
        Chart Chart { get; }
        MsoTriState HasTable { get; }
        Table Table { get; }
        MsoTriState HasSmartArt { get; }
        SmartArt SmartArt { get; }
        string AlternativeText { get; set; }
        string Title { get; set; }
        void Delete();
        ShapeRange Duplicate();
        void Select(MsoTriState Replace = MsoTriState.msoTrue);
        Shape Group();
        ShapeRange Ungroup();
        void ZOrder(MsoZOrderCmd ZOrderCmd);
        void Flip(MsoFlipCmd FlipCmd);
        void Copy();
        void Cut();
        void Align(MsoAlignCmd AlignCmd, MsoTriState RelativeTo);
        void Distribute(MsoDistributeCmd DistributeCmd, MsoTriState RelativeTo);
        void MergeShapes(MsoMergeCmd MergeCmd, Shape PrimaryShape = null);
        void IncrementLeft(float Increment);
        void IncrementTop(float Increment);
        void IncrementRotation(float Increment);
        void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft);
        void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft);
        void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppRelativeToSlide);
    }

    /// <summary>
    /// An embedded or linked OLE object's format: its program id.
    /// </summary>
    public interface OLEFormat
    {
        string ProgID { get; }
    }
}
