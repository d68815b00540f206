/*
 * Backs a window that shows a share message picked at random from a JSON list in the resources,
 * copies it to the clipboard, and opens a web share page for a chosen site. The constructor runs
 * the randomize command at once, so ShareText holds a message before the view binds to it. The
 * share command fills the chosen site's URL template with the escaped title, message, site link
 * and image link, then hands the result to UrlHelper.
 */
using Newtonsoft.Json;
using System.Windows; 
using System;
using System.Collections.Generic; 
using System.Linq;
using GalaSoft.MvvmLight.Command;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Controls;
using garriTra.Controls.Models;
using garriTra.Helpers.WebHelper;  
using garriTra.Properties;

namespace garriTra.ViewModels
{ 
    public class ShareToMyFriendsViewModel:MetroToolWindowModel
    {
        public ShareToMyFriendsViewModel():this(null)
        {
        }

        public ShareToMyFriendsViewModel(IDialogCoordinator dialogCoordinator)
            : base(dialogCoordinator)
        {
            RandomizeShareTextCommand.Execute(null);
        }

        #region Share Settings
        public const string SharedHttpUrl = "http://www.product.example";

        public const string SharedImageUrl =
            "http://share.product.example/tools/images/weibo_share.jpg";

        /// <summary>
        /// Resources.ShareToMyFriends_Text must hold a JSON array of strings. It is parsed once per
        /// instance, when the field initializer runs before the constructor body.
        /// </summary>
        private readonly List<string> _sharedTexts =
            JsonConvert.DeserializeObject<List<string>>(Resources.ShareToMyFriends_Text);

        private readonly string _sharedTitle = Resources.ShareToMyFriends_Title;

        /// <summary>
        /// Each template uses the same numbered slots: {0} title, {1} share text, {2}
        /// SharedHttpUrl, {3} SharedImageUrl. A site may skip slots, as twitter uses only {1} and
        /// {3}, and string.Format ignores the unused arguments.
        /// </summary>
        private readonly Dictionary<string, string> _sharedUrlFormats = new Dictionary<string, string>()
        {
            {
                "sinaweibo",
                "http://service.weibo.com/share/share.php?title={0}&url={2}&ralateUid=1234567890&pic={3}&searchPic=false"
            },
            {
                "qzone",
                "http://sns.qzone.qq.com/cgi-bin/qzshare/cgi_qzshare_onekey?title={0}&summary={1}&url={2}&site=&pics={3}"
            },
            {
                "tencentweibo",
                "http://share.v.t.qq.com/index.php?c=share&a=index&title={0}&url={2}&pic={3}"
            },
            {
                "renren",
                "http://widget.renren.com/dialog/share?title={0}&description={1}&srcUrl={2}&resourceUrl={2}&pic={3}"
            },
            {
                "douban",
                "http://www.douban.com/share/service?name={0}&text={1}&href={2}&image={3}"
            },
            {
                "tieba",
                "http://tieba.baidu.com/f/commit/share/openShareApi?title={0}&desc={1}&comment=&url={2}&pic={3}"
            },
            {
                "sohuweibo",
                "http://t.sohu.com/third/post.jsp?title={0}&url={2}&pic={3}"
            },
            {
                "qq",
                "http://connect.qq.com/widget/shareqq/index.html?title={0}&desc={1}&summary=&url={2}&site=&pics={3}"
            },
            {
                "facebook",
                "https://www.facebook.com/login.php?next=https://www.facebook.com/sharer/sharer.php?t={0}&u={2}&pic={3}&display=popup"
            },
            {
                "twitter",
                "https://twitter.com/intent/tweet?text={1}&pic={3}"
            }
        };

        /// <summary>
        /// Index of the message shown last. Because it starts at -1, which no valid index equals,
        /// the first pick accepts any message.
        /// </summary>
        private int _sharedStringIndex = -1;
        #endregion


        private string _copyToClipboardContent;
        public string CopyToClipboardContent
        {
            get { return _copyToClipboardContent; }
            set
            {
                Set(() => CopyToClipboardContent, ref _copyToClipboardContent, value);
            }
        }

        private string _shareText;
        public string ShareText
        {
            get { return _shareText; }
            set
            {
                Set(() => ShareText, ref _shareText, value);
            }
        }

        private RelayCommand _randomizeShareTextCommand;
        /// <summary>
        /// Gets the RandomizeShareTextCommand.
        /// </summary>
        public RelayCommand RandomizeShareTextCommand
        {
            get
            {
                // Built on first access and reused afterwards, so the constructor and any bindings
                // share one command object.
                return _randomizeShareTextCommand
                    ?? (_randomizeShareTextCommand = new RelayCommand(ExecuteRandomizeShareTextCommand));
            }
        }

        private RelayCommand<string> _shareToCommand;
        /// <summary>
        /// Gets the ShareToCommand.
        /// </summary>
        public RelayCommand<string> ShareToCommand
        {
            get
            {
                return _shareToCommand
                    ?? (_shareToCommand = new RelayCommand<string>(ExecuteShareToCommand));
            }
        }

        private RelayCommand _copyToClipboardCommand;
        /// <summary>
        /// Gets the CopyToClipboardCommand.
        /// </summary>
        public RelayCommand CopyToClipboardCommand
        {
            get
            {
                return _copyToClipboardCommand
                    ?? (_copyToClipboardCommand = new RelayCommand(ExecuteCopyToClipboardCommand));
            }
        }

        private void ExecuteCopyToClipboardCommand()
        {
            try
            {
                // Clipboard access can throw. The catch turns any failure into the copy-failed
                // status instead of letting it escape.
                Clipboard.SetText(ShareText);
                CopyToClipboardContent = Resources.ShareToMyFriends_Copied;

            }
            catch (Exception)
            {
                CopyToClipboardContent = Resources.ShareToMyFriends_CopyFailed;
            }
        }

        private void ExecuteRandomizeShareTextCommand()
        {
            // Resets the status to the default copy prompt, so an earlier Copied or CopyFailed
            // message does not stay beside the new text.
            CopyToClipboardContent = Resources.ShareToMyFriends_CopyContent;
            var sharedStringIndex = new Random().Next(0, _sharedTexts.Count);
            // Draws again until the index differs from the last one. With three texts and a last
            // index of 1, a draw of 1 is rejected and 0 or 2 is kept.
            while (sharedStringIndex == _sharedStringIndex)
            {
                sharedStringIndex = new Random().Next(0, _sharedTexts.Count);
            }
            _sharedStringIndex = sharedStringIndex;
            ShareText = Convert.ToString(_sharedTexts[_sharedStringIndex]);
        }

        private void ExecuteShareToCommand(string tag)
        {
            // tag must be one of the _sharedUrlFormats keys, such as "qzone"; an unknown tag
            // throws KeyNotFoundException from the indexer. Each part is escaped with
            // Uri.EscapeUriString before it goes into the query string.
            UrlHelper.OpenUrl(string.Format(_sharedUrlFormats[tag],
                Uri.EscapeUriString(_sharedTitle),
                Uri.EscapeUriString(ShareText),
                Uri.EscapeUriString(SharedHttpUrl),
                Uri.EscapeUriString(SharedImageUrl)));
        }

        /// <summary>
        /// The model holds no handlers or resources to release, so the override is empty.
        /// </summary>
        public override void FinalizeViewModel()
        {

        }
    }
}
