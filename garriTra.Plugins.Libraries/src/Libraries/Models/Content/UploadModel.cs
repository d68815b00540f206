/*
 * Describes one uploadable library item: its unique id and kind, editable metadata that raises
 * MvvmCross property-change notifications, and the local paths of its thumbnail, gallery images
 * and source file. Instances come either from the path-based constructor after the files are
 * written, or from JSON through the attributed constructor. ToZipFile serializes a copy whose
 * paths are cut down to bare file names, writes it as uniqueId.json and zips it with the
 * referenced files. The archive's JSON therefore refers to its entries by name, not by local path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using garriTra.Helpers.CloneHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models.Helpers;
using garriTra.Models.Session.Content;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Plugins.Libraries.Models.Content
{
    [DataContract]
    public class UploadModel : MvxNotifyPropertyChanged, IUpload
    {
        private string _author;
        private string _description;
        private bool _isSelected;
        private string _keywords;
        private string _link;
        private readonly string _uniqueId;
        private readonly ContentKind _type;
        private readonly List<string> _tags;


        #region Properties
        private string _file;
        
        private List<string> _gallery;
        private string _thumbnail;
        private string _title;
        private double _size;

        public UploadModel()
        {
            #region Initialize

            Gallery = new List<string>();
            _tags = new List<string>();

            #endregion
        }

        public UploadModel(ContentKind type, string uniqueId) : this()
        {
            #region Initialize

            _type = type;
            _uniqueId = uniqueId;

            #endregion
        }

        /// <summary>
        /// Json.NET uses this constructor. Null tags or gallery lists become empty lists, so later
        /// Concat and Select calls do not meet null.
        /// </summary>
        [JsonConstructor]
        public UploadModel(ContentKind type,
                           string uniqueId,
                           string title,
                           string keywords,
                           List<string> tags,
                           string author,
                           string link,
                           string description,
                           string thumbnail,
                           List<string> gallery,
                           string file,
                           double size)
        {
            #region Initialize

            _type = type;
            _uniqueId = uniqueId;
            _keywords = keywords;
            _tags = tags ?? new List<string>();
            _title = title;
            _author = author;
            _link = link;
            _description = description;
            Thumbnail = thumbnail;
            Gallery = gallery ?? new List<string>();
            File = file;
            Size = size;

            #endregion
        }

        /// <summary>
        /// Chains to the (type, uniqueId) constructor, then replaces its empty gallery with the
        /// given list by reference.
        /// </summary>
        public UploadModel(ContentKind type, string uniqueId, string thumbnail, List<string> gallery, string file) : this(
            type,
            uniqueId)
        {
            #region Overload Constructors

            Thumbnail = thumbnail;
            Gallery = gallery;
            File = file;
            _tags = new List<string>();
            var resources = gallery.Concat(new List<string>() {file, thumbnail});
            // Size is the total byte count read from disk now. Example: gallery files of 1000 and
            // 1000 bytes, a 5000-byte source file and a 500-byte thumbnail give 7500. A missing
            // path throws here.
            Size = resources.Select(s => new FileInfo(s)).Select(info => info.Length).Sum();

            #endregion
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
        #endregion

        #region Information

        [DataMember]
        public string UniqueId => _uniqueId;

        [DataMember]
        public ContentKind Type => _type;

        [DataMember]
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        [DataMember]
        public string Keywords
        {
            get => _keywords;
            set
            {
                // Turns ASCII and full-width semicolons and full-width commas into ',' and
                // collapses doubled commas in one pass. For example, "a；b;;c" becomes "a,b,c". A
                // null value stays null.
                value = value?.Replace(";", ",").Replace("；", ",").Replace('，', ',').Replace(",,", ",");
                SetProperty(ref _keywords, value);
            }
        }

        /// <summary>
        /// There is no setter, so callers change tags by editing this list in place.
        /// </summary>
        [DataMember]
        public List<string> Tags => _tags;

        [DataMember]
        public string Author
        {
            get => _author;
            set => SetProperty(ref _author, value);
        }

        [DataMember]
        public string Link
        {
            get => _link;
            set => SetProperty(ref _link, value);
        }

        [DataMember]
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// Thumbnail, Gallery and File have internal setters and raise no change notification. Only
        /// constructors and GetPortableCopy assign them.
        /// </summary>
        [DataMember]
        public string Thumbnail
        {
            get => _thumbnail;
            internal set => _thumbnail = value;
        }

        [DataMember]
        public List<string> Gallery
        {
            get => _gallery;
            internal set => _gallery = value;
        }

        [DataMember]
        public string File
        {
            get => _file;
            internal set => _file = value;
        }

      

        /// <summary>
        /// Unlike the path properties, Size has no DataMember attribute, so DataContract opt-in
        /// serialization leaves it out.
        /// </summary>
        public double Size
        {
            get => _size;
            internal set => _size = value;
        }
        #endregion

        #region Methods

        public virtual string ToZipFile(string folder)
        {
            // The changes are made on a deep clone, so this instance keeps its absolute paths
            // while the serialized copy holds only file names.
            var uploadResponse = GetPortableCopy(this);
            var content = JsonHelper.SerializeObject(uploadResponse);
            var uniqueId = UniqueId;
            var jsonFile = Path.Combine(folder, uniqueId + ".json");
            System.IO.File.WriteAllText(jsonFile, content);
            var zipFile = Path.Combine(folder, uniqueId + ".zip");
            // The zip gets the gallery images, thumbnail, source file and the JSON just written.
            // The JSON file also stays in folder, and the method returns the zip path.
            ZipFileHelper.CreateFromFiles(Gallery.Concat(new string[] {Thumbnail, File, jsonFile}).ToList(), zipFile);
            return zipFile;
        }

   

        /// <summary>
        /// Example: folder\abc.thumbnail.zh-Hans.jpg becomes abc.thumbnail.zh-Hans.jpg in the copy.
        /// </summary>
        internal static UploadModel GetPortableCopy(UploadModel upload)
        {
            var result = upload.DeepClone();
            result.Thumbnail = Path.GetFileName(result.Thumbnail);
            result.Gallery = result.Gallery.Select(Path.GetFileName).ToList();
            result.File = Path.GetFileName(result.File);
            return result;
        }

        #endregion
    }
}
