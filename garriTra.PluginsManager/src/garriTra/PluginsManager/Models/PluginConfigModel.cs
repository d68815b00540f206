/*
 * Holds a plugin config file path and an id derived from it, both fixed when the object is
 * constructed.
 */
using System.IO;

namespace garriTra.PluginsManager.Models
{
    public class PluginConfigModel
    {
        private readonly string _id;
        private readonly string _filePath;

        public PluginConfigModel(string filePath)
        {
            // The id drops the directory and the last extension, so "plugins/Foo.json" gives
            // "Foo".
            _id = Path.GetFileNameWithoutExtension(filePath);
            _filePath = filePath;
        }

        public string Id => _id;

        public string FilePath => _filePath;
    }
}
