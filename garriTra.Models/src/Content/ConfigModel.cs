/*
 * Holds one content item's serializable settings and its per-language translations, raising change
 * notifications for data binding. Tag edits flow through OnCollectionChanged into TagsString.
 * SetTodoFolder builds DefaultTranslationModel once, from the zh-Hans translation, with its
 * resource paths placed under a given folder. GetFileNames and GetTranslationByLanguage both read
 * Translations, so that list must be set before either is used. Missing languages are created on
 * request and added through the UI dispatcher.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using garriTra.Helpers.CloneHelper;

namespace garriTra.Models.Content
{
    [DataContract]
    public class ConfigModel : ViewModelBase
    {
        public const string JsonFileExtension = ".json";
        public const string ConfigFileExtension = ".config";
        public const string XmlFileExtension = ".xml";
        public const string JpegFileExtension = ".jpeg";
        public const string JpgFileExtension = ".jpg";
        public const string PngFileExtension = ".png";
        public const string ZipFileExtension = ".zip";
        public const string GifFileExtension = ".gif";
        public const string PowerpointFileExtension = ".pptx";

        public const string ZhHansName = "zh-Hans";
        public const string ZhHantName = "zh-Hant";
        public const string EnUsName = "en-US";

        public static readonly string ConfigTag = "garriTra_Config";

        /// <summary>
        /// The languages that GenerateAllLanguage makes sure exist. The constructor fixes them to
        /// the three culture-name constants, and nothing else changes them.
        /// </summary>
        private readonly List<string> _authorizedLanguages;
        private TranslationModel _defaultTranslationModel;
        private bool _isSelected;
        private string _tagsString;
        private bool _publish;
        private ContentType _contentType;
        private string _uniqueId;
        private List<TranslationModel> _translations;
        private ContentGroup _group;
        private bool _recommend;
        private ObservableCollection<string> _tags;

        public ConfigModel()
        {
            _authorizedLanguages = new List<string>
            {
                ZhHansName,
                ZhHantName,
                EnUsName
            };
            Tags = new ObservableCollection<string>();
        }

        /// <summary>
        /// Has no DataMember, so it stays out of the data contract. SetTodoFolder assigns it from
        /// the zh-Hans translation, with every resource path placed under the folder it is given.
        /// </summary>
        public TranslationModel DefaultTranslationModel
        {
            get { return _defaultTranslationModel; }
            set { Set(ref _defaultTranslationModel, value); }
        }

        /// <summary>
        ///     手动标记
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value); }
        }

        [DataMember]
        public bool Publish
        {
            get { return _publish; }
            set { Set(ref _publish, value); }
        }

        [DataMember]
        public string UniqueId
        {
            get { return _uniqueId; }
            set { Set(ref _uniqueId, value); }
        }

        [DataMember]
        public ContentType ContentType
        {
            get { return _contentType; }
            set { Set(ref _contentType, value); }
        }

        [DataMember]
        public List<TranslationModel> Translations
        {
            get { return _translations; }
            set { Set(ref _translations, value); }
        }

        [DataMember]
        public ContentGroup Group
        {
            get { return _group; }
            set { Set(ref _group, value); }
        }

        [DataMember]
        public bool Recommend
        {
            get { return _recommend; }
            set { Set(ref _recommend, value); }
        }

        [DataMember]
        public ObservableCollection<string> Tags
        {
            get { return _tags; }
            // Moves the CollectionChanged handler from the old collection to the new one, so only
            // the current collection drives TagsString. Replacing the collection does not
            // recompute TagsString by itself; only a later add, remove or other change to the
            // collection does.
            set
            {
                if (Equals(value, _tags))
                {
                    return;
                }
                if (_tags != null)
                {
                    _tags.CollectionChanged -= OnCollectionChanged;
                }

                if (value != null)
                {
                    value.CollectionChanged += OnCollectionChanged;
                }

                _tags = value;
                RaisePropertyChanged("Tags");
            }
        }

        public string TagsString
        {
            get { return _tagsString; }
            set { Set(ref _tagsString, value); }
        }

        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Joins the tags in collection order, so the tags "news" and "sport" give
            // "news;sport", and an empty collection gives an empty string.
            TagsString = string.Join(";", Tags);
        }

        /// <summary>
        ///     所有的资源路径
        /// </summary>
        public IEnumerable<string> GetFileNames()
        {
            // This is a lazy iterator, so nothing runs until it is enumerated, and enumeration
            // needs Translations to be non-null. For each translation it yields the File values,
            // then the Gallery entries, then the Thumbnail, and it skips any that are null.
            foreach (var translation in Translations)
            {
                if (translation.File != null)
                {
                    foreach (var s in translation.File.Values)
                    {
                        yield return s;
                    }
                }

                if (translation.Gallery != null)
                {
                    foreach (var s in translation.Gallery)
                    {
                        yield return s;
                    }
                }
                if (translation.Thumbnail != null)
                {
                    yield return translation.Thumbnail;
                }
            }
        }

        /// <summary>
        ///     目标文件夹的绝对资源路径
        /// </summary>
        public void SetTodoFolder(string todoFolder)
        {
            // Runs only once. If a default already exists, or there are no translations, the
            // method returns and leaves DefaultTranslationModel as it is.
            if (DefaultTranslationModel != null || Translations == null || Translations.Count <= 0)
            {
                return;
            }
            // Only the zh-Hans translation is used; if none exists nothing is set.
            var firstTranslation = Translations.FirstOrDefault(t => t.Language == ZhHansName);
            if (firstTranslation == null)
            {
                return;
            }
            // The paths below are rewritten on the DeepClone result, which becomes
            // DefaultTranslationModel; the code never writes back to the entry in Translations.
            DefaultTranslationModel = firstTranslation.DeepClone();

            if (!string.IsNullOrEmpty(DefaultTranslationModel.Thumbnail))
            {
                DefaultTranslationModel.Thumbnail = Path.Combine(todoFolder, DefaultTranslationModel.Thumbnail);
            }
            if (DefaultTranslationModel.File != null)
            {
                // The keys are copied with ToList because assigning to the dictionary while
                // enumerating its live Keys would throw an InvalidOperationException.
                foreach (var tmpKey in DefaultTranslationModel.File.Keys.ToList())
                {
                    DefaultTranslationModel.File[tmpKey] = Path.Combine(todoFolder,
                        DefaultTranslationModel.File[tmpKey]);
                }
            }
            if (DefaultTranslationModel.Gallery != null)
            {
                DefaultTranslationModel.Gallery =
                    DefaultTranslationModel.Gallery.Select(s => Path.Combine(todoFolder, s)).ToList();
            }
        }

        /// <summary>
        ///     从默认的生成所有语言
        /// </summary>
        public void GenerateAllLanguage()
        {
            // Each call is made only for its side effect of creating a missing translation; the
            // returned translation is discarded.
            _authorizedLanguages.ForEach(l => GetTranslationByLanguage(l));
        }

        public TranslationModel GetTranslationByLanguage(string language)
        {
            var translation = Translations.FirstOrDefault(translationModel => translationModel.Language == language);
            if (translation == null)
            {
                translation = new TranslationModel(language);
                // CheckBeginInvokeOnUI runs the add at once on the UI thread and queues it from
                // any other thread. From another thread, the returned translation can be used
                // before it appears in Translations.
                DispatcherHelper.CheckBeginInvokeOnUI(() => { Translations.Add(translation); });
            }
            return translation;
        }
    }
}
