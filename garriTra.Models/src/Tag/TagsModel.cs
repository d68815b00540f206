/*
 * Holds tags as a serialized two-level dictionary that maps tag name to value id to value text,
 * and mirrors it as an observable list of TagModel objects used for selection. Every assignment of
 * a new Tags value rebuilds IdTags, including when a serializer sets the property. Each rebuilt
 * model passes on its SelectedValue changes as a Tags change notification, and GetSelectedTagKeys
 * reads the current selections back out.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;

namespace garriTra.Models.Tag
{
    [DataContract]
    public class TagsModel : ViewModelBase
    {
        // 标签Key的有序集
        private ObservableCollection<TagModel> _idTags;

        // 标签集 
        private Dictionary<string, Dictionary<string, string>> _tags;

        [DataMember]
        public Dictionary<string, Dictionary<string, string>> Tags
        {
            get { return _tags; }
            set
            {
                // Set returns false when the new value equals the old one, so assigning the same
                // dictionary again keeps the existing IdTags and its selections.
                if (Set(() => Tags, ref _tags, value) == false)
                {
                    return;
                }

                // A null value clears Tags but leaves IdTags unchanged.
                if (value == null)
                {
                    return;
                }

                IdTags = new ObservableCollection<TagModel>(
                    _tags.Select(pair =>
                    {
                        var keyValueSource = new ObservableCollection<TagItemModel>(pair.Value.Select(valuePair =>
                        {
                            return new TagItemModel()
                            {
                                Id = valuePair.Key,
                                Value = valuePair.Value
                            };
                        }));
                        var model = new TagModel()
                        {
                            Name = pair.Key,
                            Values = keyValueSource
                        };

                        // The selection is stored only on the TagModel; the dictionary is not
                        // edited, only reported as changed.
                        model.PropertyChanged += (sender, e) =>
                        {
                            if (e.PropertyName == "SelectedValue")
                            {
                                RaisePropertyChanged(() => Tags);
                            }
                        };

                        return model;
                    }));
            }
        }

        public ObservableCollection<TagModel> IdTags
        {
            get { return _idTags; }
            set
            {
                Set(() => IdTags, ref _idTags, value);
            }
        }

        /// <summary>
        /// 获取所有已选择的标签
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetSelectedTagKeys()
        {
            var idTags = IdTags;
            if (idTags == null)
            {
                return null;
            }

            // Yields value ids rather than tag names, and is deferred: for example, if tag "size"
            // has id "m" selected, enumerating the result returns "m".
            return (from model in idTags where model.SelectedValue != null select model.SelectedValue.Id);
        }
    }
}
