/*
 * Tweens three of a 3-D shape's view settings, its ThreeD Z value, light angle and field of view,
 * as numeric items. The group is enabled only when both shapes show their 3-D format. Each child
 * copies one ThreeD property from the start and end shapes into StartValue and EndValue. Apply
 * then sets that same property on a target shape to GetTweenValue(index).
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.Tween.Models
{
	public class ThreeDViewTweenGroup : TweenGroup
	{
		public ThreeDViewTweenGroup()
			: base(GroupType.ThreeDView)
		{
			Children = new ObservableCollection<ITweenItem>(new System.Collections.Generic.List<ITweenItem>
			{
				new Z(),
				new LightAngle(),
				new FieldOfView()
			});
		}

		/// <summary>
		/// A null shape or an unreadable ThreeD format yields false rather than an exception, so
		/// this can be asked of any pair of shapes.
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

		public class Z : TweenItemWithNumber
		{
			public Z() : base(PropertyType.ThreeDZ)
			{
			}

			/// <summary>
			/// This is the ThreeD Z value of each shape, not the shape's position on the slide.
			/// </summary>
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

				StartValue = startShape.ThreeD.Z;
				EndValue = endShape.ThreeD.Z;
			}

			public override void Apply(ref Shape shape, int index)
			{
				shape.ThreeD.Z = GetTweenValue(index);
			}
		}

		public class LightAngle : TweenItemWithNumber
		{
			public LightAngle() : base(PropertyType.ThreeDLightAngle)
			{
			}

			public override void SetTweenShape(Shape startShape, Shape endShape)
			{
				// Throwing before either read leaves StartValue and EndValue as they were when a
				// shape is null.
				if (startShape == null)
				{
					throw new System.NullReferenceException(nameof(startShape));
				}

				if (endShape == null)
				{
					throw new System.NullReferenceException(nameof(endShape));
				}

				StartValue = startShape.ThreeD.LightAngle;
				EndValue = endShape.ThreeD.LightAngle;
			}

			public override void Apply(ref Shape shape, int index)
			{
				shape.ThreeD.LightAngle = GetTweenValue(index);
			}
		}

		public class FieldOfView : TweenItemWithNumber
		{
			public FieldOfView() : base(PropertyType.ThreeDFieldOfView)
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

				StartValue = startShape.ThreeD.FieldOfView;
				EndValue = endShape.ThreeD.FieldOfView;
			}

			/// <summary>
			/// This writes into the passed shape's existing ThreeD format; the ref argument is not
			/// replaced.
			/// </summary>
			public override void Apply(ref Shape shape, int index)
			{
				shape.ThreeD.FieldOfView = GetTweenValue(index);
			}
		}
	}
}
