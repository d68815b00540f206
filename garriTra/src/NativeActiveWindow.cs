/*
 * Exposes the active PowerPoint document window to plugin messages by reporting its top-level
 * window handle and converting screen-pixel coordinates into slide points. Both entry points pass
 * their Message to NativeHelper.Try along with an async body. The conversion body uses
 * ScreenPixelsToPointsConfig as its input type. Selection and view helpers are built once through
 * the MvvmCross IoC container and are exposed read-only.
 */
using garriTra.Models.Plugin;
using static garriTra.Models.Plugin.INative;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Core;
using garriTra.Helpers.SlideHelper;
using MvvmCross;
using Vanara.PInvoke;
using static Vanara.PInvoke.Gdi32;
using static Vanara.PInvoke.User32;

namespace garriTra
{
    public class NativeActiveWindow
    {
        /// <summary>
        /// Supplies the PowerPoint Application whose ActiveWindow every method reads.
        /// </summary>
        readonly IAddin Addin;

        NativeActiveWindowSelection _Selection;
        NativeActiveWindowView _View;
        public NativeActiveWindowSelection Selection => _Selection;
        public NativeActiveWindowView View => _View;

        public NativeActiveWindow(IAddin addin)
        {
            Addin = addin;

            _Selection = Mvx.IoCProvider.IoCConstruct<NativeActiveWindowSelection>();
            _View = Mvx.IoCProvider.IoCConstruct<NativeActiveWindowView>();

        }

        public object GetHWnd(Message config)
        {
            return NativeHelper.Try(config, async () =>
            {
                // GetAncestor with GA_ROOT walks from the document window's handle up to its root
                // window, so the caller gets the outer frame rather than an inner child.
                Vanara.PInvoke.HWND activedWindowHWND = GetAncestor((IntPtr)Addin.App.ActiveWindow.HWND, GetAncestorFlag.GA_ROOT);

                return await Task.FromResult(new NativePInvoke.HWndConfig(activedWindowHWND.DangerousGetHandle().ToInt32()));

            });
        }
        public record ScreenPixelsToPointsConfig(double X, double Y);
        public object ConvertScreenPixelsToPoints(Message config)
        {
            return NativeHelper.Try<ScreenPixelsToPointsConfig, object>(config, async (config) =>
            {
                Microsoft.Office.Interop.PowerPoint.DocumentWindow document = Addin.App.ActiveWindow;

                Size slideSize = document.Presentation.GetSlideSize();

                Point slideTopLeft = new Point(document.PointsToScreenPixelsX(0f), document.PointsToScreenPixelsY(0f)), slideBottomRight = new Point(document.PointsToScreenPixelsX((float)slideSize.Width), document.PointsToScreenPixelsY((float)slideSize.Height));

                // The scale comes from mapping the slide's origin and far corner to screen pixels.
                // For example, a 960-point-wide slide spanning pixels 100 to 2020 gives 1920 / 960
                // = 2 pixels per point.
                double pixelsPerPointX = (slideBottomRight.X - slideTopLeft.X) / slideSize.Width, pixelsPerPointY = (slideBottomRight.Y - slideTopLeft.Y) / slideSize.Height;

                double left = 0, top = 0;

                // This branch runs only when the Windows11 query returns exactly one entry. In
                // that case the incoming coordinates are first scaled by the window's DPI factor.
                if (OperatingSystems.WindowsVersions(OperatingSystems.Version.Windows11).Length == 1)
                {
                    var hdc = GetDC((IntPtr)document.HWND);

                    // The LOGPIXELSX value is divided by 96 to get a DPI factor. For example, 144
                    // gives 1.5, so X = 400 becomes 600 pixels, and (600 - 100) / 2 = 250 points.
                    var actualDpi = GetDeviceCaps(hdc, Vanara.PInvoke.Gdi32.DeviceCap.LOGPIXELSX) / 96.0;

                    left = ((config.X * actualDpi) - slideTopLeft.X) / pixelsPerPointX;

                    top = ((config.Y * actualDpi) - slideTopLeft.Y) / pixelsPerPointY;

                    // Returns the device context taken by GetDC for the same window handle.
                    ReleaseDC((IntPtr)document.HWND, hdc);
                }
                else
                {
                    left = (config.X - slideTopLeft.X) / pixelsPerPointX;

                    top = (config.Y - slideTopLeft.Y) / pixelsPerPointY;

                }

                // Both results are in slide points measured from the slide's top-left corner, and
                // they can be negative when the pixel lies left of or above the slide.
                return await Task.FromResult(new { X = left, Y = top });
            });
        }

    }
}
