/*
 * Abstract, change-notifying base for a flat list of selector items read from JSON.
 */
using garriTra.Models.Session.Content;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public abstract class SelectorGroups : MvxNotifyPropertyChanged, ISelectorGroups
    {
        private readonly List<SelectorItem> _items;


        [JsonConstructor]
        protected SelectorGroups(List<SelectorItem> items)
        {
            _items = items;
        }

        /// <summary>
        /// Exposes the stored list itself through the interface type without copying it, so later
        /// changes to that list show through.
        /// </summary>
        public IEnumerable<ISelectorItem> Items => _items;
    }
}
