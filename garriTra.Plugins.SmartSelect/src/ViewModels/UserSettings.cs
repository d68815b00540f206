/*
 * Holds the user's list of selection criteria; the JsonConstructor attribute lets Json.NET rebuild
 * the object by passing the deserialized collection in.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Plugins.SmartSelect.ViewModels
{
    public class UserSettings
    {
        private readonly ObservableCollection<ISmartShape> _smartShapes;

        public UserSettings()
        {
            _smartShapes = new ObservableCollection<ISmartShape>();
        }

        [JsonConstructor]
        public UserSettings(ObservableCollection<ISmartShape> smartShapes)
        {
            _smartShapes = smartShapes;
        }

        public ObservableCollection<ISmartShape> SmartShapes
        {
            get { return _smartShapes; }
        }

    }
}
