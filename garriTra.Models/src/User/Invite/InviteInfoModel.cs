/*
 * Holds the data for an invite screen, built by Json.NET through the marked constructor: a
 * progress value, protocol link and image, share texts and images, a share URL and a status. Every
 * value is set once in the constructor and read afterwards. The private setters route through Set,
 * so any later internal change would notify bound views. Nothing here validates or cross-checks
 * the values.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace garriTra.Models.User.Invite
{
    [DataContract]
    public class InviteInfoModel : ViewModelBase
    {
        /// <summary>
        /// Json.NET matches JSON properties to these parameters by name, ignoring case. A property
        /// missing from the JSON gets the parameter type's default, such as 0 for progress, null
        /// for strings and arrays, and the zero value for status.
        /// </summary>
        [JsonConstructor]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InviteInfoModel(
            double progress,
            string protocolImageUrl,
            string protocolLink,
            string[] shareDescription,
            string[] shareImageUrl,
            string[] shareTitle,
            string shareUrl,
            InviteStatus status)
        {
            Progress = progress;
            ProtocolImageUrl = protocolImageUrl;
            ProtocolLink = protocolLink;
            ShareDescription = shareDescription;
            ShareImageUrl = shareImageUrl;
            ShareTitle = shareTitle;
            ShareUrl = shareUrl;
            Status = status;
        }

        /// <summary>
        /// No range is enforced, so any double, including negative values or NaN, is stored as
        /// received.
        /// </summary>
        private double m_progress;
        [DataMember]
        public double Progress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_progress; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_progress, value); }
        }

        private string m_protocolImageUrl;
        [DataMember]
        public string ProtocolImageUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_protocolImageUrl; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_protocolImageUrl, value); }
        }

        private string m_protocolLink;
        [DataMember]
        public string ProtocolLink
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_protocolLink; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_protocolLink, value); }
        }

        /// <summary>
        /// The three share arrays are independent, and nothing checks their lengths against each
        /// other or for null. Code that reads them by a common index must check each array's
        /// length.
        /// </summary>
        private string[] m_shareDescription;
        [DataMember]
        public string[] ShareDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shareDescription; }
            // Set compares arrays by reference. Assigning the same array object after changing its
            // elements raises no notification.
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_shareDescription, value); }
        }

        private string[] m_shareImageUrl;
        [DataMember]
        public string[] ShareImageUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shareImageUrl; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_shareImageUrl, value); }
        }

        private string[] m_shareTitle;
        [DataMember]
        public string[] ShareTitle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shareTitle; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_shareTitle, value); }
        }

        private string m_shareUrl;
        [DataMember]
        public string ShareUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shareUrl; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_shareUrl, value); }
        }

        /// <summary>
        /// A numeric status in the JSON that InviteStatus does not define is still stored as that
        /// number, so a switch over the status needs a default branch.
        /// </summary>
        private InviteStatus m_status;
        [DataMember]
        public InviteStatus Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_status; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { Set(ref m_status, value); }
        }
    }
}
