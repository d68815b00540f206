/*
 * For an autoshape with nodes, inserts a corner line node after node 1 and deletes it again as
 * node 2, so the node list ends unchanged.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Helpers.ShapesHelper
{
  public static class NodesHelper
  {
    public static void ConvertToFreeform(this Shape shape)
    {
      if (shape.Type != MsoShapeType.msoAutoShape || shape.Nodes.Count <= 0)
        return;
      shape.Nodes.Insert(1, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
      shape.Nodes.Delete(2);
    }
  }
}
