using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
namespace garriTra.Plugins.CircularCrop.Models
{
	/// <summary>
	/// Picks the way of cutting by the source's kind: a pie into ring sectors, an arc into
	/// concentric arcs, an oval into rings.
	/// </summary>
	public class CircularCropFactory
	{
		public CircularCropBase CreateCircularCropMethod(Shape shape)
		{
			switch (shape.AutoShapeType)
			{
				case MsoAutoShapeType.msoShapePie:
					return new PieCircularCrop(shape.Adjustments[1], shape.Adjustments[2]);
				case MsoAutoShapeType.msoShapeArc:
					return new ArcCircularCrop(shape.Adjustments[1], shape.Adjustments[2]);
				default:
					return new OvalCircularCrop();
			}
		}
	}
}
