/*
 * Holds one idea card: fixed listing data set once by Json.NET through the marked constructor,
 * plus three user-state values (favorite, thumbs-up flag, thumbs-up count) that raise Prism change
 * notifications so bound views refresh when they change.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

#region

using System;
using System.Collections.Generic;

#endregion

namespace garriTra.Plugins.WebsiteLibrary.Models
{
    public class IdeaModel : BindableBase, IIdea
    {
        private bool isFavorite;
        private bool isThumbsUp;
        private int thumbsUps;

        [JsonConstructor]
        public IdeaModel(int id, string type, string uniqueId, int popular, int recommend,
            bool isRecommend, bool isPopular,
            string title, string description, string author, string[] gallery, string thumbnail, string link,
            Dictionary<string, string> tags, string[] keyWords,
            bool isFavorite, bool isThumbsUp, int thumbsUps)
        {
            Id = id;
            // D10 left-pads with zeros to ten digits, so Id 42 displays as "#0000000042"; the
            // string is computed once here and never follows later changes.
            IdDisplay = $"#{Id:D10}";
            Type = type;
            UniqueId = uniqueId;
            Popular = popular;
            Recommend = recommend;
            IsRecommend = isRecommend;
            IsPopular = isPopular;
            Title = title;
            Description = description;
            Author = author;
            // The gallery array and the tags dictionary below are kept by reference, so later
            // changes to them by the caller show through these properties.
            Gallery = gallery;
            Thumbnail = thumbnail;
            Link = link;
            Tags = tags;
            Keywords = keyWords;
            // These go through the notifying setters, but no handler is attached yet while the
            // constructor runs.
            IsFavorite = isFavorite;
            IsThumbsUp = isThumbsUp;
            ThumbsUps = thumbsUps;
        }

        public string IdDisplay { get; }
        public int Id { get; }
        public string Type { get; }
        public string UniqueId { get; }
        public int Popular { get; }
        public int Recommend { get; }
        public bool IsRecommend { get; }
        public bool IsPopular { get; }
        public string Title { get; }
        public string Description { get; }
        public string Author { get; }
        public string[] Gallery { get; }
        public string Thumbnail { get; }
        public string Link { get; }
        public IDictionary<string, string> Tags { get; }
        public string[] Keywords { get; }

        /// <summary>
        ///     ThumbsUps
        /// </summary>
        public int ThumbsUps
        {
            get { return thumbsUps; }
            // SetProperty writes the field and raises PropertyChanged only when the value differs;
            // ThumbsUps and IsThumbsUp are not linked, so callers must update both together.
            set { SetProperty(ref thumbsUps, value); }
        }

        /// <summary>
        ///     IsThumbsUp
        /// </summary>
        public bool IsThumbsUp
        {
            get { return isThumbsUp; }
            set { SetProperty(ref isThumbsUp, value); }
        }

        /// <summary>
        ///     IsFavorite
        /// </summary>
        public bool IsFavorite
        {
            get { return isFavorite; }
            set { SetProperty(ref isFavorite, value); }
        }
    }
}
