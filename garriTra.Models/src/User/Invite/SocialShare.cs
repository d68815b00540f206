/*
 * Builds share links for social sites. A static table maps each account type to a URL template,
 * where {0} is the title, {1} the description, {2} the page URL and {3} the image. The constructor
 * copies the template for its type once. BuildUrl then fills that template with the escaped
 * arguments. The table is built by the static constructor, which runs before any instance is
 * created. Changing Type later does not look the template up again, so UrlFormat must be set along
 * with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using garriTra.Models.User.Login;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using System.Runtime.CompilerServices;
using garriTra.Helpers.WebHelper;

namespace garriTra.Models.User.Invite
{
    [DataContract]
    public class SocialShare : ViewModelBase
    {
        #region -- StaticField --

        private static readonly Dictionary<AccountType, string> s_typeToUrlFormat;

        #endregion

        [JsonConstructor]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SocialShare(AccountType type)
        {
            Type = type;

            // For a type with no entry, TryGetValue leaves m_urlFormat null. string.Format then
            // throws ArgumentNullException when BuildUrl is called. Writing the field directly
            // skips Set, which is harmless here because no one is subscribed yet.
            s_typeToUrlFormat.TryGetValue(type, out m_urlFormat);
        }

        private AccountType m_type;
        [DataMember]
        public AccountType Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Set(ref m_type, value); }
        }

        private string m_urlFormat;
        public string UrlFormat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_urlFormat; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Set(ref m_urlFormat, value); }
        }

        /// <summary>
        /// Title and description go through EscapeDataString, while url and image go through
        /// UrlHelper.Encode. A null title or description makes EscapeDataString throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string BuildUrl(string title, string description, string url, string image)
        {
            // Every argument is escaped even when the template ignores it. For example, the
            // GooglePlus template uses only {2}, yet a null title still throws. For Twitter with
            // title "Hi" and description "A B", the text part becomes "text=Hi A%20B". The space
            // between the two placeholders is literal template text and is not escaped.
            return string.Format(
                UrlFormat,
                Uri.EscapeDataString(title),
                Uri.EscapeDataString(description),
                UrlHelper.Encode(url),
                UrlHelper.Encode(image));
        }

        #region -- Static Constructor --

        [MethodImpl(MethodImplOptions.NoInlining)]
        static SocialShare()
        {
            // string.Format picks values by index, so each template may place the placeholders in
            // any order, as the Qzone and Douban templates do. A duplicate key here would make Add
            // throw inside the static constructor. SocialShare would then fail with
            // TypeInitializationException on first use.
            s_typeToUrlFormat = new Dictionary<AccountType, string>
            {
                { AccountType.Weibo, "http://service.weibo.com/share/share.php?text={0} {1}&url={2}&pic={3}" },
                { AccountType.Qq, "http://connect.qq.com/widget/shareqq/index.html?title={0}&summary={1}&url={2}&site=&pics=&desc=" },
                { AccountType.Qzone, "http://sns.qzone.qq.com/cgi-bin/qzshare/cgi_qzshare_onekey?url={2}&title={0}&summary={1}&desc=酷~&pics=&flash=" },
                { AccountType.Douban, "http://shuo.douban.com/!service/share?href={2}&name={0}&image={3}&text={1}&starid=0&aid=0&style=11" },
                { AccountType.Huaban, "http://huaban.com/bookmarklet/?url={2}&title={0} {1}&via=&from=weibo&media={3}&pi=0" },
                { AccountType.Tieba, "http://tieba.baidu.com/f/commit/share/openShareApi?title={0}&desc={1}&comment=&pic={3}&url={2}" },
                { AccountType.Facebook, "http://www.facebook.com/sharer.php?u={2}&picture={3}&text={0} {1}" },
                { AccountType.Twitter, "https://twitter.com/intent/tweet?source=webclient&text={0} {1}&url={2}" },
                { AccountType.GooglePlus, "https://plus.google.com/share?url={2}" },
                { AccountType.Tumblr, "http://www.tumblr.com/share?v=3&u={2}&t={0} {1}&s=" },
                { AccountType.Pinterest, "https://www.pinterest.com/pin/create/button/?url={2}&media={3}&description={0} {1}" },
            };
        }

        #endregion
    }
}
