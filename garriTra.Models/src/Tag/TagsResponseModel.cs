/*
 * Wraps a JSON "tags" dictionary of TagModel entries and exposes its values as an observable
 * collection for binding. The constructor subscribes to every tag's PropertyChanged, so a change
 * to any tag's SelectedValue is reported as a KeyValues change. GetSelectedTagKeys collects the
 * ids of the selected items.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace garriTra.Models.Tag
{
    [DataContract]
    public class TagsResponseModel : ViewModelBase
    {
        private ObservableCollection<TagModel> values;
        private readonly Dictionary<string, TagModel> keyValues;

        [JsonConstructor]
        public TagsResponseModel(Dictionary<string, TagModel> keyValues)
        {
            this.keyValues = keyValues;
            // With a null dictionary, Values stays null and no handlers are attached, so
            // GetSelectedTagKeys returns null.
            if (keyValues == null)
            {
                return;
            }

            var keyValueCollection = keyValues.Values;
            // Values holds the same TagModel instances as the dictionary, so a selection made
            // through Values shows in KeyValues.
            Values = new ObservableCollection<TagModel>(keyValues.Values);
            foreach (var item in keyValueCollection)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }
        }

        [DataMember]
        [JsonProperty("tags")]
        public Dictionary<string, TagModel> KeyValues { get => keyValues; }

        public ObservableCollection<TagModel> Values
        {
            get => values;
            private set => Set(() => Values, ref values, value);
        }

        public IEnumerable<string> GetSelectedTagKeys()
        {
            // Tags with no selection are skipped, so three tags with two selected yield two ids;
            // the query runs again on each enumeration.
            return Values?
                .Where(model => model.SelectedValue != null)
                .Select(model => model.SelectedValue.Id);
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TagModel.SelectedValue))
            {
                // KeyValues itself is not replaced; the event tells listeners that a selection
                // inside it changed.
                RaisePropertyChanged(nameof(TagsResponseModel.KeyValues));
            }
        }
    }
}
