/*
 * Carries one download entry (id, key, name and file URL) for a file download view; the values are
 * fixed at construction, because every setter is private.
 */
using GalaSoft.MvvmLight;

namespace garriTra.Models.Content
{
    /// <summary>
    /// 文件下载界面传入的单个下载项
    /// </summary>
    public class ItemFile : ViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ItemFile(ItemModel model)
        {
            // Builds the entry from an ItemModel: it takes the id and DefaultFile from the model,
            // sets the key to the fixed text "k" and leaves the name empty.
            _id = model.Id;
            _key = "k";
            _name = string.Empty;
            _fileUrl = model.DefaultFile;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ItemFile(int id, string key, string name, string fileUrl)
        {
            // Stores the arguments unchanged with no checks, so a null key, name or URL reaches
            // the properties as null.
            _id = id;
            _key = key;
            _name = name;
            _fileUrl = fileUrl;
        }

        #region Data

        public int Id
        {
            get
            {
                return _id;
            }
            private set
            {
                // Constructors write fields directly and raise nothing; no binding can observe the
                // object before construction finishes.
                Set(() => Id, ref _id, value);
            }
        }

        public string Key
        {
            get
            {
                return _key;
            }
            private set
            {
                Set(() => Key, ref _key, value);
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            private set
            {
                Set(() => Name, ref _name, value);
            }
        }

        public string FileUrl
        {
            get
            {
                return _fileUrl;
            }
            private set
            {
                Set(() => FileUrl, ref _fileUrl, value);
            }
        }

        #endregion

        #region Fields

        private string _fileUrl;
        private int _id;
        private string _key;
        private string _name;

        #endregion
    }
}
