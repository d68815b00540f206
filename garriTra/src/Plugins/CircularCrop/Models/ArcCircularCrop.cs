using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
namespace garriTra.Plugins.CircularCrop.Models
{
	/// <summary>
	/// An arc is a line: its rings are concentric arcs over the same angles.
	/// </summary>
	public class ArcCircularCrop : CircularCropBase
	{
		private readonly float _startAngle;

		private readonly float _endAngle;

		public ArcCircularCrop(float startAngle, float endAngle)
		{
			_startAngle = startAngle;
			_endAngle = endAngle;
		}

		protected override Shape AddRing(Shapes shapes, float left, float top, float width, float height, float thickness, bool isCenter)
		{
			Shape arc = shapes.AddShape(MsoAutoShapeType.msoShapeArc, left, top, width, height);
			arc.Adjustments[1] = _startAngle;
			arc.Adjustments[2] = _endAngle;
			return arc;
		}
	}
}
