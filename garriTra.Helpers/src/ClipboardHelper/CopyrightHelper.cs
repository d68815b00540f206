/*
 * Inserts one space, shrunk to font size 1, after a randomly chosen character in each text-bearing
 * leaf shape, walking group shapes recursively.
 */
using System;
using System.Runtime.CompilerServices;
using MoreLinq;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;
using Image = System.Windows.Controls.Image;


namespace garriTra.Helpers.ClipboardHelper
{
    public static class CopyrightHelper
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddSpacesToShape(Shape shape)
        {
            // A group's own text is not edited; recursion reaches every child shape instead.
            if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
            {

                //处理组里的每一个子形状
                foreach (Shape item in shape.GroupItems)
                {
                    AddSpacesToShape(item);
                }
            }
            else
            {
                AddSpaceToShapeText(shape);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddSpaceToShapeText(Shape c)
        {

            // Any COM failure, such as a shape with no text frame, is swallowed so one shape
            // cannot stop the walk.
            try
            {
                if (c.TextFrame.HasText != Microsoft.Office.Core.MsoTriState.msoTrue)
                    return;

                var textRange = c.TextFrame.TextRange;
                //1. choose length bigger than 1
                var length = textRange.Length;
                if (length <= 1)
                    return;


                var randomObj = new Random();

                // The upper bound is exclusive, so length 5 gives positions 1 to 3, and length 2
                // always gives 1.
                int randomNumber = randomObj.Next(1, length - 1);

                // InsertAfter returns the new range, so only the inserted space gets the 1pt size.
                textRange.Characters(randomNumber, 1).InsertAfter(" ").Font.Size = 1f;



            }
            catch
            {
                //do nothing
            }
        }





    }


    



}
