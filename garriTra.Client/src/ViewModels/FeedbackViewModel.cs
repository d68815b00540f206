/*
 * Collects a feedback report: a contact given as an email or phone number, a description, an
 * optional image up to the size limit and an optional block of Windows, Office and add-in details.
 * The report is packaged with local log files into one zip, which is either uploaded through the
 * web client or copied to a path the user picks. The Account and Description setters re-raise the
 * submit command's can-execute state, so CanSubmit's checks decide when submitting is allowed.
 * GetLogZipFilePath builds the package in a temp folder, and both the submit and save commands
 * call it, so the package is built again on each use. InitializeViewModel fills SystemInfo before
 * the form is used, and ReSubmitCommand clears IsSubmitted to return from the result view to the
 * form.
 */
using ByteSizeLib;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Properties;
using garriTra.Client.Web;
using garriTra.Core;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Client.ViewModels
{
    public class FeedbackViewModel : MetroDialogModel
    {
        private readonly IAddin _addin;
        /// <summary>
        /// Set by casting the injected IClient in the constructor, so an IClient of any other type
        /// throws at construction rather than at submit time.
        /// </summary>
        private readonly Web.Client _client;

        /// <summary>
        /// Compared against the selected file's length in bytes in AddImageCommand, and also
        /// formatted into the toast text when a file is rejected.
        /// </summary>
        private readonly ByteSize _imageLimitSize = ByteSize.FromMegaBytes(5);

        private string _account;
        private MvxAsyncCommand _addImageCommand;

        private MvxCommand _closeCommand;

        private MvxCommand _deleteImageCommand;

        private string _description;

        private bool _isSubmitted;

        /// <summary>
        /// Starts as true, so the system details go into the upload unless the user turns them off.
        /// </summary>
        private bool _isSystemInfoIncluded = true;
        private MvxCommand _reSubmitCommand;
        private MvxAsyncCommand _saveCommand;
        private MvxAsyncCommand _submitCommand;
        private string _image;

        private FeedbackResultModel _feedbackResult;

        /// <summary>
        /// Unlike IsSubmitted, this holds whether the last attempt produced a result; IsSubmitted
        /// only says whether the result view should show.
        /// </summary>
        private bool _isSubmitSuccess;
        private string _systemInfo;

        public FeedbackViewModel(IAddin addin, IClient client)
        {
            Header = Resources.Feedback;

            _addin = addin;
            _client = (Web.Client) client;
        }

        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set { SetProperty(ref _isSubmitted, value); }
        }

        public bool IsSystemInfoIncluded
        {
            get { return _isSystemInfoIncluded; }
            set { SetProperty(ref _isSystemInfoIncluded, value); }
        }

        public string SystemInfo
        {
            get { return _systemInfo; }
            set { SetProperty(ref _systemInfo, value); }
        }

        public string Account
        {
            get { return _account; }
            set
            {
                SetProperty(ref _account, value);
                // SubmitCommand is created lazily by its getter, so the first edit may build the
                // command before raising its can-execute state.
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                SetProperty(ref _description, value);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        public string Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        public FeedbackResultModel FeedbackResult
        {
            get { return _feedbackResult; }
            set { SetProperty(ref _feedbackResult, value); }
        }

        public bool IsSubmitSuccess
        {
            get { return _isSubmitSuccess; }
            set { SetProperty(ref _isSubmitSuccess, value); }
        }

        public IMvxCommand AddImageCommand
        {
            get
            {
                // Built once on first access and reused afterwards.
                return _addImageCommand ?? (_addImageCommand = new MvxAsyncCommand(async () =>
                                                                                   {
                                                                                       var dialog =
                                                                                           new OpenFileDialog
                                                                                           {
                                                                                               Filter = Resources
                                                                                                   .Feedback_ImageFilter,
                                                                                               Multiselect = false,
                                                                                               CheckFileExists = true
                                                                                           };
                                                                                       if (dialog.ShowDialog() !=
                                                                                           DialogResult.OK)
                                                                                           return;

                                                                                       // Held as a double so it can be compared directly
                                                                                       // with ByteSize.Bytes; for example, a 6,000,000-byte
                                                                                       // file is over the 5 MB limit, so a toast is shown
                                                                                       // for 3000 ms and Image keeps its earlier value.
                                                                                       double size =
                                                                                           new FileInfo(
                                                                                               dialog.FileName).Length;

                                                                                       if (size >
                                                                                           _imageLimitSize.Bytes)
                                                                                       {
                                                                                           await this.ShowToastAsyncEx(
                                                                                               string.Format(
                                                                                                   Resources
                                                                                                       .Feedback_PictureLimit,
                                                                                                   _imageLimitSize),
                                                                                               3000);
                                                                                           return;
                                                                                       }

                                                                                       // Only the path is stored; the file is read and
                                                                                       // copied later, when the package is built.
                                                                                       Image = dialog.FileName;
                                                                                   }));
            }
        }

        public IMvxCommand DeleteImageCommand
        {
            // With Image null, GetLogZipFilePath skips the image copy and records an empty image
            // path.
            get { return _deleteImageCommand ?? (_deleteImageCommand = new MvxCommand(() => { Image = null; })); }
        }

        public IMvxCommand SubmitCommand
        {
            get
            {
                return _submitCommand ?? (_submitCommand = new MvxAsyncCommand(async () =>
                                                                               {
                                                                                   try
                                                                                   {
                                                                                       // Building the package is inside the try, so errors
                                                                                       // from copying logs or the image also land in the
                                                                                       // catch and count as a failed submit.
                                                                                       string filePath = await GetLogZipFilePath();

                                                                                       FeedbackResult =
                                                                                           await _client.Feedback(
                                                                                               filePath,
                                                                                               CancellationTokenSource
                                                                                                   .Token);
                                                                                       // A null result counts as failure, but IsSubmitted
                                                                                       // then stays false and the form stays visible,
                                                                                       // whereas an exception sets IsSubmitted to true so
                                                                                       // the failure result is shown.
                                                                                       IsSubmitSuccess = FeedbackResult != null;
                                                                                       IsSubmitted = IsSubmitSuccess;
                                                                                   }
                                                                                   catch (Exception ex)
                                                                                   {
                                                                                       IsSubmitSuccess = false;
                                                                                       IsSubmitted = true;
                                                                                       // The error is logged through the logger resolved
                                                                                       // from the MvvmCross IoC container; the user sees
                                                                                       // only the flags set above.
                                                                                       Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>().Error(ex, "fail to submit feedback");
                                                                                   }
                                                                               }, CanSubmit));
            }
        }

        public IMvxCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new MvxAsyncCommand(async () =>
                                                                           {
                                                                               // CreateLogZipFile is passed as a method group
                                                                               // together with the message that goes with any
                                                                               // failure.
                                                                               await this.Try(CreateLogZipFile,
                                                                                              "fail to save log zip file");
                                                                           }));
            }
        }

        public IMvxCommand ReSubmitCommand
        {
            // Only the flag is reset; account, description, image and the previous result stay, so
            // the user can edit and send again.
            get { return _reSubmitCommand ?? (_reSubmitCommand = new MvxCommand(() => { IsSubmitted = false; })); }
        }

        public IMvxCommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new MvxCommand(() => { Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this); })); }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Runs after the base initialization so SystemInfo is filled before the dialog's
            // content is used.
            InitSystemInfo();
        }

        private bool CanSubmit()
        {
            var emailRegex =
                new Regex(
                    @"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?");
            // Anchored at both ends with surrounding whitespace allowed; for example
            // "555-123-4567" and "5551234" match, while a number with letters in it does not.
            var phoneRegex =
                new Regex(
                    @"^\s*(?:\+?(\d{1,3}))?([-. (]*(\d{3})[-. )]*)?((\d{3})[-. ]*(\d{2,4})(?:[-.x ]*(\d+))?)\s*$");

            // Both text fields must be non-blank and the account must pass one of the two
            // patterns; this method is the can-execute check of SubmitCommand.
            return !string.IsNullOrWhiteSpace(Description) && !string.IsNullOrWhiteSpace(_account) &&
                   (emailRegex.IsMatch(_account) || phoneRegex.IsMatch(_account));
        }

        private Task<string> GetLogZipFilePath()
        {
            #region Init

            // Everything placed in this folder ends up in the final archive, so the order of the
            // writes below decides its contents.
            var basePath = DirectoryHelper.CreateTempDirectory("feedback");
            // When the user opts out, null is passed on to the upload model instead of the text.
            string systemInfo = IsSystemInfoIncluded
                                    ? _systemInfo
                                    : null;

            string logFilePath = Path.Combine(basePath,
                                              "log.zip");
            // CopyLogFiles writes the zipped logs straight to this path, so log.zip is a nested
            // archive inside the package.
            CopyLogFiles(logFilePath);

            // Stays empty when no usable image is set, and that empty value is what goes into
            // index.json.
            string imageFilePath = string.Empty;
            if (!string.IsNullOrWhiteSpace(_image) && File.Exists(_image))
            {
                // A random file name plus the original extension keeps the copy from clashing with
                // log.zip or index.json and leaves the original name out of the package.
                imageFilePath = Path.Combine(basePath,
                                             Path.GetRandomFileName() +
                                             Path.GetExtension(_image));
                File.Copy(_image,
                          imageFilePath);
            }

            #endregion

            #region Create Json File

            // The model gets the full temp paths of the log and image files, not just their names.
            string json = JsonHelper.SerializeObject(new FeedbackUploadModel(_account,
                                                                             _description,
                                                                             systemInfo,
                                                                             logFilePath,
                                                                             imageFilePath));

            File.WriteAllText(Path.Combine(basePath, "index.json"), json);

            #endregion

            #region Compress Temp To Zip

            // Named after the temp folder, so a folder named "abc" yields "abc.zip" inside that
            // same folder.
            string targetFilePath = Path.Combine(basePath,
                                                 Path.GetFileName(basePath) + ".zip");
            // ToList runs the file listing before the archive is created, so the archive does not
            // try to include itself.
            ZipFileHelper.CreateFromFiles(Directory.EnumerateFiles(basePath).ToList(),
                                          targetFilePath);

            #endregion

            // All work above runs synchronously on the calling thread; the Task only lets callers
            // await it.
            return Task.FromResult(targetFilePath);
        }

        private void InitSystemInfo()
        {
            try
            {
                // Any exception while reading these values, such as the cast of the add-in's
                // Application to PowerPoint, is swallowed and leaves SystemInfo at its previous
                // value, which is null on first use.
                SystemInfo = $"[Window]{Environment.NewLine}Version: {DeviceInfo.GetSystemVersion()}{Environment.NewLine}Bit: {DeviceInfo.GetSystemBit()}{Environment.NewLine}----{Environment.NewLine}[Office]{Environment.NewLine}Name: {((Application) _addin.Application).Name}{Environment.NewLine}Bit: {DeviceInfo.GetOfficeBit()}{Environment.NewLine}Version: {DeviceInfo.GetOfficeVersion()}{Environment.NewLine}----{Environment.NewLine}[Add-in]{Environment.NewLine}Path: {_addin.GetType().Assembly.Location}{Environment.NewLine}Version: {Assembly.GetExecutingAssembly().GetName().Version}";
            }
            catch
            {
            }
        }

        private async Task CreateLogZipFile(BusyIndicatorDialogController controller)
        {
            // The suggested file name is ten random characters plus ".zip".
            var dialog =
                new SaveFileDialog
                {
                    Filter = Resources
                        .Feedback_SaveFilter,
                    FileName =
                        garriTra.Helpers.RandomHelper.RandomStringHelper
                                   .RandomString(10) +
                        ".zip"
                };
            // Cancelling the dialog or ending with an empty file name returns before any package
            // is built.
            if (dialog.ShowDialog() !=
                DialogResult.OK || string.IsNullOrEmpty(dialog.FileName))
                return;

            var targetFilePath = dialog.FileName;
            string filePath = await GetLogZipFilePath();
            // The target is overwritten if it exists; the temp package itself is not removed here.
            File.Copy(filePath, targetFilePath, true);
        }

        /// <summary>
        /// Gathers the add-in's log files into a scratch temp folder and zips them to the given
        /// path, then deletes the scratch folder.
        /// </summary>
        internal static void CopyLogFiles(string targetLogFilePath)
        {
            string basePath = DirectoryHelper.CreateTempDirectory();

            try
            {
                // Every .log file under each folder here, including subfolders, is added to the
                // list below.
                var folders = new List<string>
                              {
                                  ProductPaths.LogsFolder
                              };
                // Two fixed log files are tried as well; they are skipped later if missing.
                var logFilePaths = new List<string>
                                   {
                                       Path.Combine(ProductPaths.BrowserFolder,
                                                    "cef.log"),
                                       Path.Combine(Path.GetTempPath(),
                                                    "adxloader.log")
                                   };

                foreach (string folder in folders)
                {
                    // If a listed folder does not exist, this throws; the finally block still
                    // removes the scratch folder and the exception reaches the caller.
                    logFilePaths.AddRange(Directory.GetFiles(folder,
                                                             "*.log",
                                                             SearchOption.AllDirectories));
                }

                // The File.Exists filter drops paths that are absent, so missing fixed log files
                // are not an error.
                foreach (string logFilePath in logFilePaths.Where(File.Exists))
                {
                    // Copies are flattened by file name with overwrite on, so when two source
                    // folders hold logs with the same name only the last one copied is kept.
                    File.Copy(logFilePath,
                              Path.Combine(basePath,
                                           Path.GetFileName(logFilePath)),
                              true);
                }

                // Only .log files from the scratch folder are zipped, written to the caller's
                // path.
                ZipFileHelper.CreateFromFiles(Directory.GetFiles(basePath,
                                                                 "*.log",
                                                                 SearchOption.AllDirectories),
                                              targetLogFilePath);
            }
            finally
            {
                // Runs even when copying or zipping fails, so the scratch folder does not build up
                // in the temp directory.
                Directory.Delete(basePath,
                                 true);
            }
        }
    }
}
