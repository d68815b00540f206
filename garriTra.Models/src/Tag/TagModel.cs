using System.Collections.ObjectModel;
using System.Runtime.Serialization;

using GalaSoft.MvvmLight;

namespace garriTra.Models.Tag
{
    /// <summary>
    /// Tag Model
    /// </summary>
    /// <seealso cref="GalaSoft.MvvmLight.ViewModelBase" />
    [DataContract]
    public class TagModel : ViewModelBase
    {
        private string name;
        private TagItemModel selectedValue;
        private ObservableCollection<TagItemModel> values;

        /// <summary>
        /// Initializes a new instance of the <see cref="TagModel"/> class.
        /// </summary>
        public TagModel()
        {
            // Values starts as an empty collection, so a new tag is never null. A setter call or
            // deserialization can still replace it with null.
            values = new ObservableCollection<TagItemModel>();
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name
        {
            get => name;
            set => Set(() => Name, ref name, value);
        }

        /// <summary>
        /// Gets or sets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        [DataMember]
        public ObservableCollection<TagItemModel> Values
        {
            get => values;
            // Replacing the collection raises change notice for Values itself, but nothing here
            // tracks changes to items inside it.
            set => Set(() => Values, ref values, value);
        }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        /// <value>
        /// The selected value.
        /// </value>
        public TagItemModel SelectedValue
        {
            get => selectedValue;
            // SelectedValue has no DataMember attribute, so DataContract serialization drops the
            // selection. TagsResponseModel listens for this property by name, so renaming it stops
            // selection changes from being signalled.
            set => Set(() => SelectedValue, ref selectedValue, value);
        }
    }
}
