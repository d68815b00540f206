/*
 * Holds the configured shape filters for JSON persistence. Json.NET calls the marked constructor
 * and keeps the deserialized collection, while the parameterless constructor starts with an empty
 * one.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Plugins.SmartSelect.Models
{
    public class UserSettings
    {
        readonly ObservableCollection<ISmartShape> _smartShapes;
        public UserSettings()
        {
            _smartShapes = new ObservableCollection<ISmartShape>();
        }

        [JsonConstructor]
        public UserSettings(ObservableCollection<ISmartShape> smartShapes)
        {
            // The collection is stored as given, so a null argument leaves SmartShapes null.
            _smartShapes = smartShapes;
        }

        public ObservableCollection<ISmartShape> SmartShapes => _smartShapes;
    }
}
