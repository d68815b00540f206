/*
 * Holds the verification options from a response: each entry pairs an id, name, icon, account name
 * and description, and the wrapper exposes the list of entries. Constructors marked for JSON set
 * every value once and validate nothing, so fields missing from the JSON arrive as null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using garriTra.Models;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class PasswordVerificationModel : IPasswordVerificationModel
    {
        private readonly string _description;
        private readonly string _id;
        private readonly string _name;
        private readonly IPathIcon _icon;
        private readonly string _accountName;

        /// <summary>
        /// The parameter is the concrete PathIconModel, which gives the deserializer a type it can
        /// create. The field and property expose only the IPathIcon interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public PasswordVerificationModel(string id,
            string name,
            PathIconModel icon,
            string accountName,
            string description)
        {
            _id = id;
            _name = name;
            _icon = icon;
            _accountName = accountName;
            _description = description;
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _description;
        }

        public string Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _id;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _name;
        }

        public IPathIcon Icon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _icon;
        }

        public string AccountName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _accountName;
        }
    }

    public class PasswordVerificationsModel : IPasswordVerificationsModel
    {
        private readonly IEnumerable<PasswordVerificationModel> _items;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public PasswordVerificationsModel(ObservableCollection<PasswordVerificationModel> items)
        {
            // The collection is stored as given, so a null items value leaves Items null and
            // callers must check it before enumerating.
            _items = items;
        }

        public IEnumerable<PasswordVerificationModel> Items
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _items;
        }
    }
}
