using System;
using Microsoft.Office.Interop.PowerPoint;
namespace garriTra.Plugins.CircularCrop.Models
{
	/// <summary>
	/// Cuts a round shape into concentric rings of one width. SpecifyGuideByCount measures the
	/// source once; GetShapeCircle then adds ring i (0 is the outermost), inset from the source's
	/// bounds by i ring widths and i spaces.
	/// </summary>
	public abstract class CircularCropBase
	{
		private float _left;

		private float _top;

		private float _width;

		private float _height;

		private float _thickness;

		private int _count;

		private bool _isFromCenter;

		/// <summary>
		/// The rings and the spaces between them fill the half of the source's shorter side. From
		/// the centre, the innermost piece reaches the centre; otherwise a space is left there too.
		/// The source's formatting is picked up for the rings.
		/// </summary>
		public void SpecifyGuideByCount(Shape shape, int count, double space, bool isFromCenter)
		{
			_left = shape.Left;
			_top = shape.Top;
			_width = shape.Width;
			_height = shape.Height;
			_count = count;
			_isFromCenter = isFromCenter;
			int spaces = isFromCenter ? count - 1 : count;
			_thickness = (float)((Math.Min(_width, _height) / 2.0 - spaces * space) / count);
			shape.PickUp();
		}

		/// <summary>
		/// Null when the spaces leave no room for the rings.
		/// </summary>
		public Shape GetShapeCircle(Shapes shapes, int index, double space, float rotation)
		{
			if (_thickness <= 0f || index < 0 || index >= _count)
			{
				return null;
			}
			float inset = (float)(index * (_thickness + space));
			bool isCenter = _isFromCenter && index == _count - 1;
			Shape ring = AddRing(shapes, _left + inset, _top + inset, _width - 2f * inset, _height - 2f * inset, _thickness, isCenter);
			ring.Apply();
			ring.Rotation = rotation;
			return ring;
		}

		/// <summary>
		/// Adds one ring in the given bounds; the centre piece is whole.
		/// </summary>
		protected abstract Shape AddRing(Shapes shapes, float left, float top, float width, float height, float thickness, bool isCenter);
	}
}
