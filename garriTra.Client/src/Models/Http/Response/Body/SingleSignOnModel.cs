/*
 * Single sign-on entry implementing IAccount. The url, id, name and icon are fixed at
 * construction, and an IsCommon flag can change later.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Prism.Mvvm;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// DataContract limits DataContractSerializer to the DataMember properties, so IsCommon is left
    /// out of that serialization.
    /// </summary>
    [DataContract]
    public class SingleSignOnModel : BindableBase, IAccount
    {
        private bool isCommon = default;
        private readonly string url = default;
        private readonly string id = default;
        private readonly string name = default;
        private readonly IPathIcon icon = default;


        [JsonConstructor]
        public SingleSignOnModel(string url, string id, string name, PathIconModel icon)
        {
            this.url = url;
            this.id = id;
            this.name = name;
            this.icon = icon;
        }

        [DataMember]
        public string Url => url;

        /// <summary>
        /// Prism's SetProperty assigns only when the value differs and then raises PropertyChanged,
        /// so bound views update.
        /// </summary>
        public bool IsCommon { get => isCommon; set => SetProperty(ref isCommon, value); }

        [DataMember]
        public string Id => id;

        [DataMember]
        public string Name => name;

        [DataMember]
        public IPathIcon Icon => icon;
    }
}
