using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
namespace garriTra.Plugins.CircularCrop.Models
{
	/// <summary>
	/// A pie's rings are block arcs over the pie's angles; the centre piece is a pie.
	/// </summary>
	public class PieCircularCrop : CircularCropBase
	{
		private readonly float _startAngle;

		private readonly float _endAngle;

		public PieCircularCrop(float startAngle, float endAngle)
		{
			_startAngle = startAngle;
			_endAngle = endAngle;
		}

		protected override Shape AddRing(Shapes shapes, float left, float top, float width, float height, float thickness, bool isCenter)
		{
			Shape ring = shapes.AddShape(isCenter ? MsoAutoShapeType.msoShapePie : MsoAutoShapeType.msoShapeBlockArc, left, top, width, height);
			ring.Adjustments[1] = _startAngle;
			ring.Adjustments[2] = _endAngle;
			if (!isCenter)
			{
				ring.Adjustments[3] = thickness / System.Math.Min(width, height);
			}
			return ring;
		}
	}
}
