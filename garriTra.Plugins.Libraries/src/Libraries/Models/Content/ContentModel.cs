/*
 * Holds a snapshot of a content item copied from another IContent, plus a few flags that notify
 * bindings when they change. Most values sit in readonly fields fixed at construction. Only IsBusy
 * and IsFavorite can be changed from outside. Downloadable and Deletable have private setters that
 * the copying constructor uses once. Notification goes through SetProperty from
 * MvxNotifyPropertyChanged, which raises PropertyChanged only when the new value differs.
 */
using System.Collections.Generic;
using garriTra.Models.Session.Content;
using MvvmCross.ViewModels;


namespace garriTra.Plugins.Libraries.Models.Content
{
    public class ContentModel : MvxNotifyPropertyChanged, IContent
    {
        private readonly string id;
        private readonly bool hasRelatedResources;
        private readonly string source;
        private readonly ContentKind type;
        private readonly string uniqueId;
        private readonly IContentGroup group;
        private readonly string title;
        private readonly string description;
        private readonly string keywords;
        private readonly IContentAuthor author;
        private readonly string link;
        private readonly string thumbnail;
        private readonly string shareLink;
        private readonly IContentCopyright copyright;
        private readonly IDictionary<string, string> tags;
        private readonly IEnumerable<string> gallery;
        private readonly IDictionary<string, string> files;

        /// <summary>
        /// Mutable state behind the notifying properties; the fields above are readonly and never
        /// change after construction.
        /// </summary>
        private bool isBusy;
        private bool isFavorite;
        private bool downloadable;
        private bool deletable;


        public ContentModel() { }

        /// <summary>
        /// Copies each member of the given content, so a null argument throws at the first read.
        /// Group, Author, Tags, Gallery and Files keep the same object references as the source.
        /// Changes to those dictionaries made through either object are therefore seen by both.
        /// </summary>
        public ContentModel(IContent content)
        {
            this.id = content.Id;
            this.type = content.Type;
            this.uniqueId = content.UniqueId;
            this.group = content.Group;
            this.title = content.Title;
            this.description = content.Description;
            this.keywords = content.Keywords;
            this.author = content.Author;
            this.link = content.Link;
            this.thumbnail = content.Thumbnail;
            this.shareLink = content.ShareLink;
            this.copyright = content.Copyright == null ? null : new ContentCopyrightModel(content.Copyright.Link, content.Copyright.Image);
            this.tags = content.Tags;
            this.gallery = content.Gallery;
            this.files = content.Files;
            // These three go through their properties rather than fields, so SetProperty runs,
            // although no handler can be attached yet during construction.
            this.IsFavorite = content.IsFavorite;
            this.Downloadable = content.Downloadable;
            this.Deletable = content.Deletable;
            this.hasRelatedResources = content.HasRelatedResources;
            this.source = content.Source;
        }


        /// <summary>
        /// Flag for the view to show work in progress; it is not copied from the source content.
        /// </summary>
        public bool IsBusy
        {
            get { return this.isBusy; }
            set{ this.SetProperty(ref this.isBusy, value); }
        }

        public string Id
        {
            get { return this.id; }
        }

        public bool HasRelatedResources
        {
            get { return this.hasRelatedResources; }
        }

        public string Source
        {
            get { return this.source; }
        }

        public ContentKind Type
        {
            get { return this.type; }
        }



        public string UniqueId
        {
            get { return this.uniqueId; }
        }



        public garriTra.Models.Session.Content.IContentGroup Group
        {
            get { return this.group; }
        }



        public string Title
        {
            get { return this.title; }
        }



        public string Description
        {
            get { return this.description; }
        }



        public string Keywords
        {
            get { return this.keywords; }
        }



        public garriTra.Models.Session.Content.IContentAuthor Author
        {
            get { return this.author; }
        }



        public string Link
        {
            get { return this.link; }
        }



        public string Thumbnail
        {
            get { return this.thumbnail; }
        }



        public string ShareLink
        {
            get { return this.shareLink; }
        }



        public garriTra.Models.Session.Content.IContentCopyright Copyright
        {
            get { return this.copyright; }
        }

        public IDictionary<string, string> Tags
        {
            get { return this.tags; }
        }


        public IEnumerable<string> Gallery
        {
            get { return this.gallery; }
        }

        public IDictionary<string, string> Files
        {
            get { return this.files; }
        }

        public bool IsFavorite
        {
            get { return this.isFavorite; }
            set
            {
                SetProperty(ref this.isFavorite, value);
            }
        }

        public bool Downloadable
        {
            get { return this.downloadable; }
            // Private setter: after construction the value can only change from inside this class.
            private set { this.SetProperty(ref this.downloadable, value); }
        }

        public bool Deletable
        {
            get { return this.deletable; }
            private set { this.SetProperty(ref this.deletable, value); }
        }

    }
}
