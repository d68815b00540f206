using System;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;

namespace garriTra.Helpers.ShapesHelper {
    public static class CopyrightHelper {
        /// <summary>
        /// Walks group shapes recursively, so every nested non-group shape gets one inserted space.
        /// </summary>
        public static void AddSpacesToShape(Shape shape) {
            if( shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup ) {
                foreach( object o in shape.GroupItems ) {
                    Shape groupShape = ( Shape )o;
                    AddSpacesToShape( groupShape );
                }
            } else {
                AddSpacesToText( shape );
            }
        }

        private static void AddSpacesToText(Shape c) {
            try {
                // Skips shapes whose text frame has no text; any exception, such as from a shape
                // without a text frame, is swallowed by the empty catch.
                if(c.TextFrame.HasText != Microsoft.Office.Core.MsoTriState.msoTrue)
                    return;
                Microsoft.Office.Interop.PowerPoint.TextRange s = c.TextFrame.TextRange;
                int l = s.Length;
                if( l <= 1 )
                    return;
                // Picks a 1-based position from 1 to l-2, so the space never follows the last
                // character; for example, l = 5 gives p of 1, 2 or 3.
                int p = new System.Random().Next( 1, l - 1 );
                // The inserted space is set to 1-point font.
                s.Characters( p, 1 ).InsertAfter( " " ).Font.Size = 1f;
            } catch { }
        }
    }
}
