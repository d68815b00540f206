/*
 * A list of PluginUpdateModel entries, with no members added.
 */
using System.Collections.Generic;

namespace garriTra.Models.Updates
{
    public class PluginsUpdateModel : List<PluginUpdateModel>
    {
    }
}
