using GalaSoft.MvvmLight;

namespace garriTra.Models.Tag
{
    /// <summary>
    /// Tag Item Model
    /// </summary>
    /// <seealso cref="GalaSoft.MvvmLight.ViewModelBase" />
    public class TagItemModel : ViewModelBase
    {
        private string id;
        private string value;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id
        {
            get => id;
            // Set raises PropertyChanged only when the new value differs from the stored one.
            set => Set(() => Id, ref id, value);
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value
        {
            get => value;
            // this.value names the field; the bare value is the setter argument, which hides the
            // field of the same name.
            set => Set(() => Value, ref this.value, value);
        }
    }
}
