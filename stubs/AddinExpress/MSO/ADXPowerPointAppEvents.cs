// Stand-in for AddinExpress.MSO.2005 (Add-in Express): the PowerPoint application events component.
using System.ComponentModel;

namespace AddinExpress.MSO
{
    /// <summary>The component through which the add-in receives PowerPoint application events.</summary>
    public class ADXPowerPointAppEvents : Component
    {
        public ADXPowerPointAppEvents()
        {
        }

        public ADXPowerPointAppEvents(IContainer container) : this()
        {
            container?.Add(this);
        }
    }
}
