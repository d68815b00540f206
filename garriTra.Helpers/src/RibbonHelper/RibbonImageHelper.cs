/*
 * Converts between System.Drawing images and OLE IPictureDisp by subclassing AxHost to reach its
 * protected static conversion helpers. The private constructor keeps the class from being
 * instantiated.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using stdole;

namespace garriTra.Helpers.RibbonHelper
{
    public class RibbonImageHelper : AxHost
    {
        private RibbonImageHelper() : base(null)
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPictureDisp ImageToPictureDisp(Image image)
        {
            return (IPictureDisp)GetIPictureDispFromPicture(image);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPictureDisp IconToPictureDisp(Icon icon)
        {
            // An icon is first converted to a Bitmap and then follows the same path as any other
            // image.
            var image = icon.ToBitmap();
            return ImageToPictureDisp(image);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image PictureDispToImage(IPictureDisp picture)
        {
            return GetPictureFromIPicture(picture);
        }
    }
}
