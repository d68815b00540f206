/*
 * Holds the SmartSelect smart-shape list in a form that Json.NET can serialize and restore.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Plugins.SmartSelect.Models {
    public class UserSettings {
        private readonly ObservableCollection<ISmartShape> _smartShapes;
        public UserSettings() : this( null ) { }
        [JsonConstructor]
        public UserSettings( ObservableCollection<ISmartShape> smartShapes = null ) {
            // A null argument, including the one passed by the parameterless constructor, becomes
            // an empty collection, so SmartShapes is never null.
            _smartShapes = smartShapes ?? new ObservableCollection<ISmartShape>();
        }
        public ObservableCollection<ISmartShape> SmartShapes => _smartShapes;
    }
}
