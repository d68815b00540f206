/*
 * Tweens a 3-D shape's rotation about the X, Y and Z axes as three numeric items. The constructor
 * fills Children with one item per axis. The group counts as enabled only when both the start and
 * end shapes show their 3-D format. Each item copies its axis rotation from the two shapes into
 * StartValue and EndValue, and Apply writes GetTweenValue(index) back to that axis on a given
 * shape.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
	public class ThreeDRotationTweenGroup : TweenGroup
	{
		public ThreeDRotationTweenGroup()
			: base(GroupType.ThreeDRotation)
		{
			Children = new ObservableCollection<ITweenItem>(new System.Collections.Generic.List<ITweenItem>
			{
				new RotationX(),
				new RotationY(),
				new RotationZ()
			});
		}

		/// <summary>
		/// Both shapes must report exactly msoTrue, so msoFalse or a mixed tri-state disables the
		/// group. Any exception while reading, including a null shape, becomes false instead of
		/// propagating.
		/// </summary>
		protected override bool GetIsEnabled(Shape startShape, Shape endShape)
		{
			try
			{
				return startShape.ThreeD.Visible == MsoTriState.msoTrue &&
					   endShape.ThreeD.Visible == MsoTriState.msoTrue;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public class RotationX : TweenItemWithNumber
		{
			public RotationX() : base(PropertyType.ThreeDRotationX)
			{
			}

			public override void SetTweenShape(Shape startShape, Shape endShape)
			{
				// Both shapes are checked before either is read, so a null end shape throws before
				// StartValue is changed from a valid start shape.
				if (startShape == null)
				{
					throw new System.NullReferenceException(nameof(startShape));
				}

				if (endShape == null)
				{
					throw new System.NullReferenceException(nameof(endShape));
				}

				StartValue = startShape.ThreeD.RotationX;
				EndValue = endShape.ThreeD.RotationX;
			}

			/// <summary>
			/// Only a property of the passed shape changes; the ref argument itself is never
			/// reassigned.
			/// </summary>
			public override void Apply(ref Shape shape, int index)
			{
				shape.ThreeD.RotationX = GetTweenValue(index);
			}
		}

		public class RotationY : TweenItemWithNumber
		{
			public RotationY() : base(PropertyType.ThreeDRotationY)
			{
			}

			public override void SetTweenShape(Shape startShape, Shape endShape)
			{
				if (startShape == null)
				{
					throw new System.NullReferenceException(nameof(startShape));
				}

				if (endShape == null)
				{
					throw new System.NullReferenceException(nameof(endShape));
				}

				StartValue = startShape.ThreeD.RotationY;
				EndValue = endShape.ThreeD.RotationY;
			}

			public override void Apply(ref Shape shape, int index)
			{
				shape.ThreeD.RotationY = GetTweenValue(index);
			}
		}

		public class RotationZ : TweenItemWithNumber
		{
			public RotationZ() : base(PropertyType.ThreeDRotationZ)
			{
			}

			public override void SetTweenShape(Shape startShape, Shape endShape)
			{
				if (startShape == null)
				{
					throw new System.NullReferenceException(nameof(startShape));
				}

				if (endShape == null)
				{
					throw new System.NullReferenceException(nameof(endShape));
				}

				StartValue = startShape.ThreeD.RotationZ;
				EndValue = endShape.ThreeD.RotationZ;
			}

			public override void Apply(ref Shape shape, int index)
			{
				shape.ThreeD.RotationZ = GetTweenValue(index);
			}
		}
	}
}
