/*
 * Wraps the array of address entries that Json.NET fills through the marked constructor. The field
 * is readonly, but the array's elements can still be replaced by anyone holding it.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace garriTra.Models.User.Info
{
    public class AddressesModel
    {
        [JsonConstructor]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddressesModel(AddressModel[] addresses)
        {
            m_addresses = addresses;
        }

        private readonly AddressModel[] m_addresses;
        public AddressModel[] Addresses
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_addresses; }
        }
    }
}
