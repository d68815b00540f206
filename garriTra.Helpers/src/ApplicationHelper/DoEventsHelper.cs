/*
 * Pumps pending Windows Forms messages on the calling thread, then returns.
 */
using System.Windows.Forms;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class DoEventsHelper
    {
        public static void DoEvents()
        {
            Application.DoEvents();
        }
    }
}
