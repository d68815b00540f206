using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using File = System.IO.File;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PowerPointApplication = Microsoft.Office.Interop.PowerPoint.Application;

#nullable enable

namespace garriTra.Helpers.ApplicationHelper
{
    /// <summary>
    /// Extension helpers over PowerPoint interop objects; most methods catch COM failures and
    /// either log them or fall back, so callers must handle a null presentation.
    /// </summary>
    public static class PresentationHelper
    {
        /// <summary>
        /// 尝试从应用程序获取活动的演示文稿。如果没有打开的演示文稿，则返回null；如果获取失败，也会返回null。
        /// Tries to get the active presentation from the application. Returns null if there is no open presentation; Returns null if the acquisition fails.
        /// </summary>
        /// <param name="application">要获取演示文稿的应用程序实例。The application instance from which to get the presentation.</param>
        /// <returns>如果成功，返回活动的演示文稿；否则，返回null。If successful, returns the active presentation; otherwise, returns null.</returns>
        public static Presentation? TryGetActivePresentation(this PowerPointApplication application)
        {
            try
            {
                // Reading ActivePresentation throws when no presentation is open, so the catch is
                // the normal path for an empty window list, not only for faults.
                return application.ActivePresentation;
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $"TryGetActivePresentation failed.");
                return null;
            }
        }

        /// <summary>
        /// 尝试以未命名方式打开指定文件，创建新的演示文稿。如果失败，随后再尝试直接打开文件。
        /// Attempts to open the specified file as a new untitled presentation. If that fails, retry by directly opening the file.
        /// </summary>
        /// <param name="application">The application instance to create the presentation in.</param>
        /// <param name="filePath">The file path of the presentation to open.</param>
        /// <returns>The newly created presentation if successful; null if the file does not exist; otherwise, the active presentation.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the file path is null.</exception>
        public static Presentation? TryNewUntitledPresentation(this PowerPointApplication application, string filePath)
        {
            // 检查文件路径是否为null。Check if the file path is null.
            if (filePath == null)
            {
                // A null path is rejected before any file check, so callers get an exception here
                // rather than a null result.
                throw new ArgumentNullException(nameof(filePath));
            }

            // 检查文件是否存在，如果不存在则返回null。Check if the file exists, if not, return null.
            if (!File.Exists(filePath))
            {
                // A missing file yields null without touching PowerPoint, so null means either "no
                // file" or nothing at all was opened.
                return null;
            }

            // Open arguments are ReadOnly false, Untitled true, WithWindow true, so the result has
            // no path and a later save must go through a dialog.
            try
            {
                // 尝试创建新的未命名演示文稿。Try to create a new untitled presentation.
                return application.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoTrue,
                    MsoTriState.msoTrue);
            }
            catch (Exception)
            {
                // Fallback path: the first Open failed, so the file is handed to the host
                // executable instead.
                try
                {
                    // 如果失败，尝试直接打开文件，并等待PowerPoint进程。If it fails, try to open the file directly and wait for the PowerPoint process.
                    var process = Process.Start(application.Path, $@"/c start "" ""{filePath}""");
                    if (process != null)
                    {
                        // WaitForInputIdle blocks until the started process is idle, so the active
                        // presentation read below reflects the newly opened file.
                        process.WaitForInputIdle();
                    }
                    // Returns whatever presentation is active afterwards, which may not be the one
                    // for filePath if the launch did not take effect.
                    return application.ActivePresentation;
                }
                catch (Exception)
                {
                    // 如果直接打开也失败，可能抛出异常。If direct opening also fails, an exception may be thrown.
                    File.Delete(filePath);
                    // The source file has already been deleted at this point, so a caller retry
                    // with the same path will get null from the existence check.
                    throw;
                }
            }
        }

        /// <summary>
        /// Same contract as TryNewUntitledPresentation but without the null check or file deletion;
        /// a null path makes File.Exists false and returns null.
        /// </summary>
        public static Presentation? TryOpenPresentation(this PowerPointApplication application, string filePath)
        {
            // 检查文件是否存在，如果不存在则返回null。Check if the file exists, if not, return null.
            if (!File.Exists(filePath))
            {
                return null;
            }

            // 尝试以只读方式打开演示文稿。Try to open the presentation read-only.
            try
            {
                // Arguments are ReadOnly true, Untitled false, WithWindow true.
                return application.Presentations.Open(filePath, MsoTriState.msoTrue, MsoTriState.msoFalse,
                    MsoTriState.msoTrue);
            }
            catch (Exception)
            {
                // 如果失败，尝试直接打开文件，并等待PowerPoint进程。If it fails, try to open the file directly and wait for the PowerPoint process.
                var process = Process.Start(application.Path, $@"/c start "" ""{filePath}""");
                if (process != null)
                {
                    process.WaitForInputIdle();
                }

                // Any exception from the fallback launch propagates; there is no second catch
                // here.
                return application.ActivePresentation;
            }
        }

        /// <summary>
        /// Shows a save dialog and writes a copy; the open presentation keeps its own path and
        /// saved state.
        /// </summary>
        public static bool TrySaveAs(this Presentation presentation, string fileName, out string filePath)
        {
            // filePath is empty whenever the method returns false.
            filePath = string.Empty;
            // 获取演示文稿所在的文件夹路径。Get the folder path of the presentation.
            var folder = presentation.Path;
            // 创建保存对话框。Create a save file dialog.
            var sfd = new SaveFileDialog
            {
                Filter = Properties.Resources.PresentationFileFilter, // 设置文件筛选器。 Set file filter.
                FilterIndex = 1, // 默认选中的筛选器索引 Default filter index selected
                InitialDirectory = folder, // 设置初始目录。 Set initial directory.
                FileName = fileName // 设置默认文件名 Set default file name
            };

            // 检查用户是否确认保存。Check if the user confirmed saving.
            if (sfd.ShowDialog() != DialogResult.OK)
            {
                // A cancelled dialog writes nothing.
                return false;
            }

            // 更新文件路径。Update file path.
            filePath = sfd.FileName;

            // 保存演示文稿副本到新路径。Save a copy of the presentation to the new path.
            presentation.SaveCopyAs(filePath, PpSaveAsFileType.ppSaveAsDefault,
                MsoTriState.msoTriStateMixed);

            // Returns true once SaveCopyAs returns; SaveCopyAs exceptions are not caught.
            return true;
        }

        /// <summary>
        /// Returns true when the presentation is saved or already unchanged, false when the user
        /// declines either prompt or cancels the file dialog.
        /// </summary>
        public static async Task<bool> TrySave(this Presentation presentation,
            Func<Task<DialogResult>> showDialog) // 传入显示对话框的异步方法
        {
            // 检查是否为新的未命名文件。Check if it is a new untitled file.
            if (string.IsNullOrEmpty(presentation.Path))
            {
                // 弹出是否保存的询问对话框。
                var result = await showDialog();
                // 检查用户选择。Check user selection.
                if (result == DialogResult.Yes)
                {
                    // 获取演示文稿的当前路径。Get the current path of the presentation.
                    var folder = presentation.Path;
                    // Path is empty in this branch, so the dialog starts with no initial directory
                    // and only the presentation name as file name.
                    var fileName = presentation.Name;

                    // Unlike TrySaveAs this uses SaveAs, so the presentation takes the new path
                    // and later saves go there.
                    var sfd = new SaveFileDialog
                    {
                        Filter = Properties.Resources.PresentationFileFilter, // 设置文件筛选器
                        FilterIndex = 1, // 默认选中的筛选器索引 Default filter index selected
                        InitialDirectory = folder, // 设置初始目录
                        FileName = fileName // 设置默认文件名 Set default file name
                    };

                    // 检查用户是否确认保存新文件。Check if the user confirmed saving the new file.
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        // 保存演示文稿到新路径。Save the presentation to the new path.
                        presentation.SaveAs(sfd.FileName, PpSaveAsFileType.ppSaveAsDefault,
                            MsoTriState
                                .msoTriStateMixed);

                        return true;
                    }
                }

                // Reached both when the user answers anything but Yes and when the file dialog is
                // cancelled.
                return false; // 如果没有选择保存，则返回false
            }
            else
            {
                // An unchanged file with a path counts as saved without asking the user.
                if (presentation.Saved == MsoTriState.msoTrue) // 如果已经是保存的。If it has already been saved.
                {
                    return true;
                }

                // 不是则弹出询问对话框。
                var result = await showDialog();
                // 是否保存
                if (result == DialogResult.Yes)
                {
                    // Saves in place to the existing path.
                    presentation.Save();
                    return true;
                }
            }

            // Reached only when the prompt for an existing file is declined.
            return false;
        }

        /// <summary>
        /// 获取演示文稿的活动窗口。如果有多个窗口打开，此方法可用于确定当前活动的窗口。
        /// </summary>
        /// <param name="presentation">The presentation for which the active window is being determined.</param>
        /// <returns>The active window of the presentation, or null if no window is active.</returns>
        public static DocumentWindow? GetActiveWindow(this Presentation presentation)
        {
            // Retrieve the windows associated with the presentation.
            // For each window in the presentation, check if the window is the active window.
            return presentation.Windows.OfType<DocumentWindow>().ToList()
                .FirstOrDefault(window => window.Active == MsoTriState.msoTrue);
        }

        /// <summary>
        /// 将当前演示文稿保存为副本到临时目录，然后将路径返回
        /// </summary>
        /// <param name="presentation"></param>
        /// <returns></returns>
        public static string SaveCopyAsToTempDirectory(this Presentation presentation)
        {
            // 创建临时文件路径
            var tempFile =
                Path.Combine(Core.ProductPaths.GetTempFolder(), $"icodeofficeonPowerPoint{Guid.NewGuid()}.pptx");
            // 保存副本
            presentation.SaveCopyAs(tempFile, PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoFalse);
            // Each call writes a new GUID-named file in the cache folder; nothing here deletes it,
            // so the caller owns cleanup.
            return tempFile;
        }

        /// <summary>
        /// Attempts to close the presentation without saving any changes.
        /// </summary>
        /// <param name="presentation">The presentation instance to be closed.</param>
        /// <remarks>This method will catch and log any exceptions that occur during the closing process,
        /// but will not throw any exceptions. If the operation is successful, no action is taken.
        /// If it fails, the error details are logged, but the application continues execution.</remarks>
        public static void TryClose(this Presentation presentation)
        {
            // All failures are logged and swallowed, so callers cannot tell whether the close
            // happened.
            try
            {
                // Check for null presentation to avoid exceptions.
                if (presentation == null)
                {
                    // The null check is inside try, so an extension call on a null reference just
                    // returns.
                    return;
                }

                // 标记为已经保存了，防止关闭时提示保存。 Mark as saved so that closing does not prompt for saving.
                presentation.Saved = MsoTriState.msoTrue;
                // Close the presentation without saving changes.
                presentation.Close();
            }
            catch (Exception e)
            {
                // Logged only; unsaved changes are discarded on success because Saved was forced
                // true before Close.
                Mvx.IoCProvider.Resolve<ILogger>()
                    .LogError(e, $"TryClose failed.");
            }
        }
    }
}
