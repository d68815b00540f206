/*
 * Represents one address entry that can hold further entries of the same type in Values, so
 * entries form a tree of any depth. Each value is set once, through the constructor. The private
 * setters go through MvvmLight's Set, which raises property-changed only when the new value
 * differs from the stored one. With [DataContract] on the class, only the [DataMember] properties
 * take part in data-contract serialization.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Info
{
    [DataContract]
    public class AddressModel : ViewModelBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddressModel(int id, string name, ObservableCollection<AddressModel> values)
        {
            Id = id;
            Name = name;
            Values = values;
        }

        private string m_name;
        [DataMember]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_name, value); }
        }

        private int m_id;
        [DataMember]
        public int Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_id, value); }
        }

        /// <summary>
        /// The constructor stores the caller's collection object itself, and nothing checks it for
        /// null. A leaf entry may therefore have a null or an empty Values.
        /// </summary>
        private ObservableCollection<AddressModel> m_values;
        [DataMember]
        public ObservableCollection<AddressModel> Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_values; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_values, value); }
        }
    }
}
