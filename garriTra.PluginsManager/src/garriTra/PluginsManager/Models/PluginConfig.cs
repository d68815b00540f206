/*
 * Holds one plugin's settings; only the four DataMember properties take part in data contract
 * serialization, so both file paths are left out.
 */
using System.Runtime.Serialization;

namespace garriTra.PluginsManager.Models
{
  [DataContract]
  public class PluginConfig
  {
    [DataMember]
    public string PluginId { get; set; }

    [DataMember]
    public string PluginVersion { get; set; }

    [DataMember]
    public bool IsUninstalled { get; set; }

    /// <summary>
    /// A newly constructed config starts enabled.
    /// </summary>
    [DataMember]
    public bool IsEnabled { get; set; } = true;

    public string PluginFolderPath { get; set; }

    public string PluginDllFilePath { get; set; }
  }
}
