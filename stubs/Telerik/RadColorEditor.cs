// Stand-in for Telerik's RadColorEditor (Telerik.Windows.Controls): a plain control; the tree only finds
// it as a template part.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadColorEditor : Control
    {
    }
}
