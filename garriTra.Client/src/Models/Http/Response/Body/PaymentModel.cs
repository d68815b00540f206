/*
 * Describes one payment method with an id, a name and a URL-based icon, set once by the JSON
 * constructor. It derives from BindableBase but raises no change notifications, since no property
 * has a setter.
 */
using System.Runtime.CompilerServices;
using garriTra.Models;
using garriTra.Models.Session;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class PaymentModel : BindableBase, IPayment
    {
        private readonly string _id;
        private readonly string _name;
        private readonly IUrlIcon _icon;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public PaymentModel(string id, string name, UrlIconModel icon)
        {
            _id = id;
            _name = name;
            _icon = icon;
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

        public IUrlIcon Icon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _icon;
        }
    }
}
