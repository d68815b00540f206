// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): 3-D, glow, soft
// edge, reflection, adjustments, connectors, animation timing and behaviours, tables, charts,
// comments and fonts, as this tree uses them.
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares 3-D, effect, connector, animation, table, chart, comment and font types as plain
    /// interfaces with no ComImport or Guid attribute. Unlike the interop assembly's, a live
    /// PowerPoint object cannot be cast to them, so only this tree's own classes can implement
    /// them.
    /// </summary>
    public interface ThreeDFormat
    {
        MsoTriState Visible { get; set; }
        float Depth { get; set; }
        float ContourWidth { get; set; }
        float BevelTopInset { get; set; }
        float BevelTopDepth { get; set; }
        float BevelBottomInset { get; set; }
        float BevelBottomDepth { get; set; }
        float RotationX { get; set; }
        float RotationY { get; set; }
        float RotationZ { get; set; }
        float FieldOfView { get; set; }
        float LightAngle { get; set; }
        float Z { get; set; }
        ColorFormat ExtrusionColor { get; }
        ColorFormat ContourColor { get; }
    }

    public interface GlowFormat
    {
        float Radius { get; set; }
        float Transparency { get; set; }
        ColorFormat Color { get; }
    }

    public interface SoftEdgeFormat
    {
        MsoSoftEdgeType Type { get; set; }
        float Radius { get; set; }
    }

    public interface ReflectionFormat
    {
        MsoReflectionType Type { get; set; }
        float Transparency { get; set; }
        float Size { get; set; }
        float Offset { get; set; }
        float Blur { get; set; }
    }

    /// <summary>Item is an indexed property in PowerPoint; callers write adjustments[i].</summary>
    public interface Adjustments
    {
        int Count { get; }
        [IndexerName("_Default")]
        float this[int Index] { get; set; }
    }

    public interface ConnectorFormat
    {
        MsoConnectorType Type { get; set; }
        MsoTriState BeginConnected { get; }
        MsoTriState EndConnected { get; }
    }

    /// <summary>
    /// The interop assemblies declare MsoConnectorType in Microsoft.Office.Core, not in this
    /// namespace. Code that names it fully as Microsoft.Office.Interop.PowerPoint.MsoConnectorType
    /// resolves only against this stub.
    /// </summary>
    public enum MsoConnectorType
    {
        msoConnectorTypeMixed = -2,
        msoConnectorStraight = 1,
        msoConnectorElbow = 2,
        msoConnectorCurve = 3,
    }

    public interface Timing
    {
        float Duration { get; set; }
        float TriggerDelayTime { get; set; }
        MsoAnimTriggerType TriggerType { get; set; }
        float RepeatCount { get; set; }
        float Accelerate { get; set; }
        float Decelerate { get; set; }
    }

    public interface AnimationBehaviors : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        AnimationBehavior this[int Index] { get; }
        AnimationBehavior Item(int Index);
    }

    public interface AnimationBehavior
    {
        MotionEffect MotionEffect { get; }
        ScaleEffect ScaleEffect { get; }
        RotationEffect RotationEffect { get; }
        Timing Timing { get; }
    }

    public interface MotionEffect
    {
        string Path { get; set; }
    }

    public interface ScaleEffect
    {
        float FromX { get; set; }
        float FromY { get; set; }
        float ToX { get; set; }
        float ToY { get; set; }
    }

    public interface RotationEffect
    {
        float From { get; set; }
        float To { get; set; }
    }

    public interface Table
    {
        Rows Rows { get; }
        Columns Columns { get; }
        Cell Cell(int Row, int Column);
    }

    public interface Rows : IEnumerable
    {
        int Count { get; }
        Row Item(int Index);
    }

    public interface Row
    {
        CellRange Cells { get; }
        float Height { get; set; }
    }

    public interface Columns : IEnumerable
    {
        int Count { get; }
        Column Item(int Index);
    }

    public interface Column
    {
        CellRange Cells { get; }
        float Width { get; set; }
    }

    public interface CellRange : IEnumerable
    {
        int Count { get; }
        Cell Item(int Index);
    }

    public interface Cell
    {
        Shape Shape { get; }
        Borders Borders { get; }
    }

    public interface Borders : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        LineFormat this[PpBorderType BorderType] { get; }
        LineFormat Item(PpBorderType BorderType);
    }

    public interface Chart
    {
        ChartArea ChartArea { get; }
    }

    public interface ChartArea
    {
        ChartFormat Format { get; }
    }

    public interface ChartFormat
    {
        TextFrame2 TextFrame2 { get; }
    }

    public interface Comments : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        Comment this[int Index] { get; }
        Comment Item(int Index);
        Comment Add(float Left, float Top, string Author, string AuthorInitials, string Text);
    }

    public interface Comment
    {
        string Author { get; }
        string Text { get; }
        string AuthorInitials { get; }
        float Left { get; }
        float Top { get; }
        System.DateTime DateTime { get; }
        void Delete();
    }

    public interface Fonts : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        Font this[object Index] { get; }
        Font Item(object Index);
        void Replace(string Original, string Replacement);
    }
}
