/*
 * Represents one content item as an MVVM Light view model, so every stored property goes through
 * Set, which raises change notification only when the new value differs from the old one.
 * DataContract and DataMember mark the members taken by data-contract serialization, and
 * JsonProperty gives several of them different Json.NET names, e.g. Id is read from "contentId"
 * and FileUrl from "File". Two read-only flags are derived inside setters: assigning Permission or
 * Group recomputes HasPermission, and assigning a new Gallery recomputes IsPreviewVisible. Adding
 * to or removing from the existing Gallery collection does not recompute IsPreviewVisible; only
 * replacing the whole collection does.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace garriTra.Models.Content
{
    /// <summary>
    /// 资源模型
    /// </summary>
    [DataContract]
    public class ItemModel : ViewModelBase
    {
        /// <summary>
        /// Key that DefaultFile looks up in FileUrl.
        /// </summary>
        public const string DefaultFileKey = "default";

        private string _author;
        private string _description;
        private int _downloads;
        /// <summary>
        /// Maps a file key to its URL; DefaultFile and FileNameExtension both read from it.
        /// </summary>
        private Dictionary<string, string> _fileUrl;
        private ObservableCollection<string> _gallery;
        private ContentGroup _group;
        private bool _hasPermission;
        private int _id;
        private bool _isBusy;
        private bool? _isLiked;
        private bool _isPreviewVisible;
        private bool _isRecommended;
        private bool? _isThumbsUp;
        private string _keywords;
        private string _link;
        private ContentPermission _permission;
        private Dictionary<string, string> _tags;
        private string _thumbnailUrl;
        private string _title;

        private int _thumbsUps;

        private string _uniqueId;

        /// <summary>
        /// 资源ID
        /// </summary>
        [DataMember]
        [JsonProperty("contentId")]
        public int Id
        {
            get { return _id; }
            set { Set(() => Id, ref _id, value); }
        }

        /// <summary>
        /// Built on each read from Id, e.g. Id 42 gives "No.42"; it is not serialized and has no
        /// backing field.
        /// </summary>
        public string IdDisplay
        {
            get { return $"No.{Id}"; }
        }

        [DataMember]
        public string UniqueId
        {
            get { return _uniqueId; }
            set { Set(() => UniqueId, ref _uniqueId, value); }
        }

        /// <summary>
        /// 相关文件URL
        /// </summary>
        [JsonProperty("File")]
        [DataMember]
        public Dictionary<string, string> FileUrl
        {
            get { return _fileUrl; }
            set { Set(() => FileUrl, ref _fileUrl, value); }
        }

        /// <summary>
        /// The key of the item's file in FileUrl, which names its file type (".svg", ".igrp"...);
        /// null without files.
        /// </summary>
        public string FileNameExtension => FileUrl?.Keys.FirstOrDefault();

        /// <summary>
        /// Returns the URL stored under DefaultFileKey, or null when FileUrl is null or has no such
        /// key.
        /// </summary>
        public string DefaultFile
        {
            get
            {
                // Guards TryGetValue, which cannot be called on a null dictionary.
                if (FileUrl == null) return null;
                string file;
                if (!FileUrl.TryGetValue(DefaultFileKey, out file)) return null;
                return file;
            }
        }

        /// <summary>
        /// 缩略图URL
        /// </summary>
        [DataMember]
        [JsonProperty("Thumbnail")]
        public string ThumbnailUrl
        {
            get { return _thumbnailUrl; }
            set { Set(() => ThumbnailUrl, ref _thumbnailUrl, value); }
        }

        /// <summary>
        /// 预览图列表
        /// </summary>
        [DataMember]
        public ObservableCollection<string> Gallery
        {
            get { return _gallery; }
            set
            {
                // MVVM Light's Set returns true only when the value actually changed, so
                // IsPreviewVisible is recomputed only for a real replacement.
                if (Set(() => Gallery, ref _gallery, value))
                {
                    OnGalleryChanged();
                }
            }
        }

        /// <summary>
        /// 资源标题
        /// </summary>
        [DataMember]
        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }

        /// <summary>
        /// 描述
        /// </summary>
        [DataMember]
        public string Description
        {
            get { return _description; }
            set { Set(() => Description, ref _description, value); }
        }

        /// <summary>
        /// 关键字
        /// </summary>
        [DataMember]
        public string Keywords
        {
            get { return _keywords; }
            set { Set(() => Keywords, ref _keywords, value); }
        }

        /// <summary>
        /// 标签
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Tags
        {
            get { return _tags; }
            set { Set(() => Tags, ref _tags, value); }
        }

        /// <summary>
        /// 作者
        /// </summary>
        [DataMember]
        public string Author
        {
            get { return _author; }
            set { Set(() => Author, ref _author, value); }
        }

        /// <summary>
        /// 相关链接
        /// </summary>
        [DataMember]
        public string Link
        {
            get { return _link; }
            set { Set(() => Link, ref _link, value); }
        }

        /// <summary>
        /// 下载量
        /// </summary>
        [DataMember]
        public int Downloads
        {
            get { return _downloads; }
            set { Set(() => Downloads, ref _downloads, value); }
        }

        /// <summary>
        /// 是否推荐
        /// </summary>
        [DataMember]
        [JsonProperty("Recommend")]
        public bool IsRecommended
        {
            get { return _isRecommended; }
            set { Set(() => IsRecommended, ref _isRecommended, value); }
        }

        /// <summary>
        /// 是否喜欢
        /// </summary>
        [DataMember]
        [JsonProperty("Like")]
        public bool? IsLiked
        {
            get { return _isLiked; }
            set { Set(() => IsLiked, ref _isLiked, value); }
        }

        /// <summary>
        /// 是否赞
        /// </summary>
        [DataMember]
        [JsonProperty("ThumbsUp")]
        public bool? IsThumbsUp
        {
            get { return _isThumbsUp; }
            set { Set(() => IsThumbsUp, ref _isThumbsUp, value); }
        }

        /// <summary>
        /// 被赞的次数
        /// </summary>
        [DataMember]
        public int ThumbsUps
        {
            get
            {
                return _thumbsUps;
            }
            set
            {
                Set(() => ThumbsUps, ref _thumbsUps, value);
            }
        }

        /// <summary>
        /// 资源类别
        /// </summary>
        [DataMember]
        public ContentGroup Group
        {
            get { return _group; }
            set
            {
                // HasPermission depends only on Permission, so a change of Group re-evaluates the
                // same result and raises a notification only if that result differs.
                if (Set(() => Group, ref _group, value))
                {
                    OnPermissionChanged();
                }
            }
        }

        /// <summary>
        /// 资源权限
        /// </summary>
        [DataMember]
        public ContentPermission Permission
        {
            get { return _permission; }
            set
            {
                // The flag is recomputed only when Set reports a change; until then HasPermission
                // keeps its default of false.
                if (Set(() => Permission, ref _permission, value))
                {
                    OnPermissionChanged();
                }
            }
        }

        /// <summary>
        /// 是否繁忙
        /// </summary>
        public bool IsBusy
        {
            // Has no DataMember, so it is runtime state that data-contract serialization leaves
            // out.
            get { return _isBusy; }
            set { Set(() => IsBusy, ref _isBusy, value); }
        }

        /// <summary>
        /// 是否有权打开资源
        /// </summary>
        public bool HasPermission
        {
            get { return _hasPermission; }
            // The private setter means OnPermissionChanged is the only way this flag changes.
            private set { Set(() => HasPermission, ref _hasPermission, value); }
        }

        /// <summary>
        /// 是否可以预览
        /// </summary>
        public bool IsPreviewVisible
        {
            get { return _isPreviewVisible; }
            private set { Set(() => IsPreviewVisible, ref _isPreviewVisible, value); }
        }

        /// <summary>
        /// Shared by the Group and Permission setters; it is true only for ContentPermission.Valid
        /// and false for every other value.
        /// </summary>
        private void OnPermissionChanged()
        {
            // 判断是否有权访问
            HasPermission = Permission == ContentPermission.Valid;
        }

        /// <summary>
        /// Gallery?.Count yields a null int when Gallery is null, and a null compared with &gt; 0
        /// is false, so a null or empty gallery hides the preview while, e.g., three images show
        /// it.
        /// </summary>
        private void OnGalleryChanged()
        {
            // 判断是否有预览图
            IsPreviewVisible = Gallery?.Count > 0;
        }
    }
}
