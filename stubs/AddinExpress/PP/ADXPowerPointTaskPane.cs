// Stand-in for AddinExpress.MSO.2005 (Add-in Express): the PowerPoint task pane form.
using System.Windows.Forms;

namespace AddinExpress.PP
{
    /// <summary>A form that the host docks into a PowerPoint window as a task pane.</summary>
    public class ADXPowerPointTaskPane : Form
    {
    }
}
