using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
namespace garriTra.Plugins.CircularCrop.Models
{
	/// <summary>
	/// An oval's rings are donuts; the donut's handle is its ring width over its shorter side.
	/// </summary>
	public class OvalCircularCrop : CircularCropBase
	{
		protected override Shape AddRing(Shapes shapes, float left, float top, float width, float height, float thickness, bool isCenter)
		{
			if (isCenter)
			{
				return shapes.AddShape(MsoAutoShapeType.msoShapeOval, left, top, width, height);
			}
			Shape donut = shapes.AddShape(MsoAutoShapeType.msoShapeDonut, left, top, width, height);
			donut.Adjustments[1] = thickness / System.Math.Min(width, height);
			return donut;
		}
	}
}
