/*
 * Declares read-only contracts for library ideas. They cover a single idea with its metadata,
 * counts and per-user flags, and the paging and filter values of a search. They also cover a
 * result set carrying its items, a total and objects for the no-more and empty states, plus a
 * titled variant for sections.
 */
using garriTra.Models.Session.Content;
using System;
using System.Collections.Generic;

namespace garriTra.Plugins.WebsiteLibrary.Models
{
    #region Definition
    public interface IIdea
    {
        Int32 Id { get; }

        String Type { get; }

        String UniqueId { get; }

        Int32 Popular { get; }

        Int32 Recommend { get; }

        Boolean IsRecommend { get; }

        Boolean IsPopular { get; }

        String Title { get; }

        String Description { get; }

        String Author { get; }

        String[] Gallery { get; }

        String Thumbnail { get; }

        String Link { get; }

        IDictionary<String, String> Tags { get; }

        String[] Keywords { get; }

        Boolean IsFavorite { get; }

        Boolean IsThumbsUp { get; }

        Int32 ThumbsUps { get; }
    }

    public interface IIdeaSearch
    {
        Int32 Start { get; }

        Int32 Size { get; }

        String Keywords { get; }

        String Group { get; }

        String Tag { get; }
    }

    public interface IIdeas
    {
        IEnumerable<IIdea> Items { get; }

        Int32 Total { get; }

        INoMoreContent NoMore { get; }

        IEmptyContent Empty { get; }
    }

    /// <summary>
    /// Extends a result set with a title, so sections reuse every member of IIdeas.
    /// </summary>
    public interface ISectionIdeas : IIdeas
    {
        String Title { get; }
    }
    #endregion
}
