/*
 * Bindable record of one language's translated content: title, description, keywords, file map,
 * thumbnail, gallery, author and link. Each setter goes through MvvmLight's Set, which stores the
 * value and raises PropertyChanged when it differs, so bound views refresh. The class is marked
 * for both DataContract serialization and Newtonsoft.Json, and the Keywords setter normalizes
 * separators before storing.
 */
namespace garriTra.Models.Content
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using GalaSoft.MvvmLight;
    using Newtonsoft.Json;

    [DataContract]
    public class TranslationModel : ViewModelBase
    {
        private string _author;
        private string _description;
        private Dictionary<string, string> _file;
        private IEnumerable<string> _gallery;
        private string _keywords;
        private string _language;
        private string _link;
        private string _thumbnail;
        private string _title;

        /// <summary>
        /// Newtonsoft.Json builds instances through this constructor, matching JSON names to
        /// parameter names; Author and Link are not among its parameters.
        /// </summary>
        [JsonConstructor]
        public TranslationModel(
            string language,
            string title,
            string description,
            string keywords,
            Dictionary<string, string> file,
            string thumbnail,
            List<string> gallery)
        {
            Language = language;
            Title = title;
            Description = description;
            Keywords = keywords;
            File = file;
            Thumbnail = thumbnail;
            Gallery = gallery;
        }

        /// <summary>
        /// With this constructor, Title, Description, Keywords, Author and Link stay null.
        /// </summary>
        public TranslationModel(
            string language,
            Dictionary<string, string> file,
            string thumbnail,
            List<string> gallery)
        {
            Language = language;
            File = file;
            Thumbnail = thumbnail;
            Gallery = gallery;
        }

        public TranslationModel(string language)
        {
            Language = language;
        }

        [DataMember]
        public string Language
        {
            get { return _language; }
            set { Set(() => Language, ref _language , value); }
        }

        [DataMember]
        public Dictionary<string, string> File
        {
            get => _file;
            set => Set(() => File, ref _file, value);
        }

        [DataMember]
        public string Thumbnail
        {
            get => _thumbnail;
            set => Set(() => Thumbnail, ref _thumbnail, value);
        }

        [DataMember]
        public string Title
        {
            get => _title;
            set => Set(() => Title, ref _title, value);
        }

        [DataMember]
        public string Description
        {
            get => _description;
            set => Set(() => Description, ref _description, value);
        }

        [DataMember]
        public string Keywords
        {
            get => _keywords;
            // Turns line breaks, tabs and full-width commas into plain commas, so "a\r\nb\tc，d"
            // becomes "a,b,c,d". "\r\n" is replaced before "\n" so that a Windows line break
            // yields one comma instead of leaving a stray "\r". A null value is stored as null.
            set => Set(() => Keywords, ref _keywords, value?.Replace("\r\n", ",").Replace("\t", ",").Replace("\n", ",").Replace("，", ","));
        }

        [DataMember]
        public IEnumerable<string> Gallery
        {
            get => _gallery;
            set => Set(() => Gallery, ref _gallery, value);
        }

        [DataMember]
        public string Author
        {
            get
            {
                return _author;
            }

            set => Set(() => Author, ref _author, value);
        }

        [DataMember]
        public string  Link
        {
            get
            {
                return _link;
            }

            set => Set(() => Link, ref _link, value);
        }
    }
}
