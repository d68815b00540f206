/*
 * A tween item that carries only a name, a checked state and an index. Its three tween calls are
 * empty, so running it changes no shape.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Tween.Models
{
    public class SelectAll : ITweenItem
    {
        public SelectAll()
        {
            Name = Properties.Resources.Tween_SelectAll;
            IsChecked = true;
            // Int32.MaxValue is larger than any Index the groups here assign.
            Index = Int32.MaxValue;
        }

        public int Index { get; set; }

        public bool? IsChecked { get; set; }

        public string Name { get; set; }

        public void SetTweenShape(Shape startShape, Shape endShape)
        {
        }

        public void GenerateStepValue(int tweenNum)
        {
        }

        public void SetTweenValue(Shape shape, int index)
        {
        }
    }
}
