/*
 * Holds the list of area codes from a response as fixed values and works out the default entry
 * once, in the constructor, by matching its code. Reads of the default never search the list
 * again.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using garriTra.Models;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// Read-only entry: the constructor sets every value and nothing changes it afterwards.
    /// </summary>
    public class AreaCodeModel : IAreaCode
    {
        private readonly string _code;
        private readonly string _name;
        private readonly string _abbr;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public AreaCodeModel(string code, string name, string abbr)
        {
            _code = code;
            _name = name;
            _abbr = abbr;
        }

        public string Code
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _code;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _name;
        }

        public string Abbr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _abbr;
        }
    }

    public class AreaCodesModel : BindableBase, IAreaCodes
    {
        private readonly IEnumerable<IAreaCode> _items;
        private readonly string _defaultCode;
        private readonly IAreaCode _defaultItem;

        /// <summary>
        /// The default is the first item whose Code equals defaultCode under case-sensitive ordinal
        /// comparison, so with duplicate codes the earlier item wins. Example: codes "1" and "44"
        /// with defaultCode "44" pick the second item. A null list or no match leaves DefaultItem
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public AreaCodesModel(ObservableCollection<AreaCodeModel> items, string defaultCode)
        {
            // The collection instance is stored as passed. Later changes to it show through Items,
            // but DefaultItem keeps the item found here.
            _items = items;
            _defaultCode = defaultCode;

            _defaultItem = items?.FirstOrDefault(x => x.Code == _defaultCode);
        }

        public IEnumerable<IAreaCode> Items
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _items;
        }

        public string DefaultCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _defaultCode;
        }

        public IAreaCode DefaultItem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _defaultItem;
        }
    }
}
