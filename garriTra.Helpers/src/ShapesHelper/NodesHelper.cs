/*
 * Turns an autoshape into an editable freeform by making a node edit that leaves its outline
 * unchanged; other shape types and shapes without nodes are left as they are.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ShapesHelper
{
    public static class NodesHelper
    {
        /// <summary>
        /// Convert shape or autoshape to Freeform
        /// </summary>
        /// <param name="shape">shape need convert</param>
        public static void ConvertToFreeform(this Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            if (shape.Type == MsoShapeType.msoAutoShape && shape.Nodes.Count > 0)
            {
                // Insert adds the new node after node 1, so it becomes node 2, and deleting node 2
                // removes it again; only the edit itself remains.
                shape.Nodes.Insert(1, MsoSegmentType.msoSegmentLine, MsoEditingType.msoEditingCorner, 0, 0, 0, 0, 0, 0);
                shape.Nodes.Delete(2);
            }
        }
    }
}
