using System;

namespace garriTra.Theme.Extensions.Controls
{
    public static class ControlDpiExtensions
    {
        /// <summary>
        /// A size in device-independent pixels (96 per inch) as device pixels at the control's DPI.
        /// </summary>
        public static int GetDPISize(this System.Windows.Forms.Control control, int size)
        {
            return (int)Math.Round(size * control.DeviceDpi / 96.0);
        }
    }
}
