using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Info
{
    [DataContract]
    public class BindingInfoModel : ViewModelBase
    {
        /// <summary>
        /// Both collections are stored as given, with no null check. Because this runs before
        /// anything can subscribe, the Set calls raise no notification that a view could observe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BindingInfoModel(ObservableCollection<BindingMethodModel> social, ObservableCollection<BindingMethodModel> system)
        {
            Social = social;
            System = system;
        }

        private ObservableCollection<BindingMethodModel> m_social;
        [DataMember]
        public ObservableCollection<BindingMethodModel> Social
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_social; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_social, value); }
        }

        /// <summary>
        /// Inside this class the simple name System now means this property and not the namespace.
        /// Code added here must write global::System to reach framework types.
        /// </summary>
        private ObservableCollection<BindingMethodModel> m_system;
        [DataMember]
        public ObservableCollection<BindingMethodModel> System
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_system; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_system, value); }
        }
    }
}
