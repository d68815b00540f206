/*
 * Holds response bodies for an update check, which Newtonsoft.Json builds by passing JSON values
 * to the constructors marked JsonConstructor. UpdateModel describes one release with its download
 * data and a list of per-version detail entries, and exposes the first entry as Detail.
 * HasNewVersion compares the release's version string with the running product's version.
 * UpdateLevelModel carries only a level.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using garriTra.Models.Converters;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UpdateDetailModel : IUpdateDetail
    {

        private readonly string _version;

        private readonly DateTime _updateDateTime;

        private String[] _enhancements;

        private String[] _fixes;

        private readonly UpdateLevel _updateLevel;

        [JsonConstructor]
        public UpdateDetailModel(String version, DateTime updateDateTime, string[] enhancements, string[] fixes, UpdateLevel updateLevel)
        {
            this._version = version;
            this._updateDateTime = updateDateTime;
            // Unlike the other values, Enhancements and Fixes are set through public setters, so
            // they can be replaced after construction; a missing JSON array leaves them null.
            this.Enhancements = enhancements;
            this.Fixes = fixes;
            this._updateLevel = updateLevel;
            
        }

        public string Version => this._version;

        /// <summary>
        /// The converter is attached to a getter-only property, while the constructor parameter
        /// receives the value during deserialization.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(TimestampDateTimeConverter))]
        public DateTime UpdateDateTime => this._updateDateTime;

        public string[] Enhancements
        {
            get => this._enhancements;
            set => this._enhancements = value;
        }

        public string[] Fixes
        {
            get => this._fixes;
            set => this._fixes = value;
        }

        public UpdateLevel UpdateLevel => this._updateLevel;

    }


    public class UpdateModel : IUpdate
    {

        private readonly string _title;

        private readonly String _version;

        private readonly String _description;

        private readonly IEnumerable<IUpdateDetail> _items;

        private readonly String _downloadUrl;

        private readonly String _md5;

        private readonly String _thumbnail;

        private readonly UpdateLevel _level;

        private readonly ILogo _logo;

        private readonly IUpdateDetail _detail;

        /// <summary>
        /// Parameter names are matched to JSON property names. Items is typed as the concrete
        /// ObservableCollection&lt;UpdateDetailModel&gt; so the serializer can create detail
        /// objects, then kept as IEnumerable&lt;IUpdateDetail&gt; through covariance.
        /// </summary>
        [JsonConstructor]
        public UpdateModel(string title, string version, String description, ObservableCollection<UpdateDetailModel> items, string downloadUrl, string md5, string thumbnail, UpdateLevel level, Logo logo)
        {
            this._title = title;
            this._version = version;
            this._description = description;
            this._items = items;
            this._downloadUrl = downloadUrl;
            this._md5 = md5;
            this._thumbnail = thumbnail;
            this._level = level;
            this._logo = logo;
            // Detail is the first item, or null if the list is empty. If "items" is missing, items
            // is null and Detail is null as well.
            this._detail = items?.FirstOrDefault();
        }

        public string Title => this._title;

        public string Version => this._version;

        public string Description => this._description;

        public IEnumerable<IUpdateDetail> Items => this._items;

        public string DownloadUrl => this._downloadUrl;

        public string Md5 => this._md5;

        public string Thumbnail => this._thumbnail;

        public UpdateLevel Level => this._level;

        public ILogo Logo => this._logo;

        public IUpdateDetail Detail => this._detail;

        /// <summary>
        /// A null or unparsable Version string returns false. For example, cloud "1.2.10" against
        /// product 1.2.9 returns true, because the components are compared as numbers rather than
        /// text. Equal versions return false. Unset components count as lower, so cloud "1.2.0"
        /// against product 1.2 returns true. A null productVersion also returns true, because
        /// CompareTo(null) is positive.
        /// </summary>
        public bool HasNewVersion(Version productVersion)
        {
            var version = System.Version.TryParse(this.Version, out var cloudVersion);
            if (!version)
            {
                return false;
            }

            return cloudVersion.CompareTo(productVersion) > 0;
        }

    }


    public class UpdateLevelModel
    {

        private readonly UpdateLevel _level;

        /// <summary>
        /// Used for responses that carry only an update level.
        /// </summary>
        [JsonConstructor]
        public UpdateLevelModel(UpdateLevel level)
        {
            this._level = level;
        }

        public UpdateLevel Level => this._level;
        
    }

}
