/*
 * Sorts IOpenXmlPartSize items by Size, largest first. Any pair where either item is not an
 * IOpenXmlPartSize compares as equal.
 */
using System;
using System.Collections;
using System.Windows;
using garriTra.Plugins.FileAnalytics.Models;

namespace garriTra.Plugins.FileAnalytics.Helpers
{
    public class PartSizeComparer : IComparer
    {
        public int Compare( object x, object y )
        {
            var left = x as IOpenXmlPartSize;
            if ( left != null )
            {
                var right = y as IOpenXmlPartSize;
                if ( right != null )
                {
                    // Negating reverses ascending order. For sizes 10 and 30, CompareTo gives -1,
                    // which is returned as 1, so 30 sorts first.
                    return -( left.Size.CompareTo( right.Size ) );
                }
            }

            return 0;
        }
    }
}
