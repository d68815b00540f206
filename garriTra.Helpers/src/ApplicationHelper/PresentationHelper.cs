/*
 * Extension methods wrapping PowerPoint interop for getting, opening, saving and closing
 * presentations. The open helpers try the object model first and, if it throws, launch the
 * PowerPoint executable with a command-line switch and read whichever presentation is then active.
 * The save helpers show a WinForms SaveFileDialog. Failures in the get and close helpers are
 * logged through the MvvmCross IoC logger and swallowed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using garriTra.Core;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.Properties;
using MvvmCross;
using MvvmCross.Logging;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class PresentationHelper
    {
        public static PowerPoint.Presentation TryGetActivePresentation(this PowerPoint.Application application)
        {
            try
            {
                // Reading ActivePresentation throws when no presentation is open, so that case and
                // any other failure are logged and give null.
                return application.ActivePresentation;
            }
            catch (Exception error)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(error, "fail to get active presentation");

                return null;
            }
        }

        public static PowerPoint.Presentation TryNewUntitledPresentation(
            this PowerPoint.Application application, string filePath)
        {
            // A missing file returns null before PowerPoint is touched, so neither the open call
            // nor the process fallback runs.
            if (File.Exists(filePath) == false) return null;

            try
            {
                // ReadOnly false, Untitled true and WithWindow true open the file as a new
                // untitled presentation that has to be saved under a new name.
                return application.Presentations.Open(filePath, Office.MsoTriState.msoFalse,
                    Office.MsoTriState.msoTrue, Office.MsoTriState.msoTrue);
            }
            catch (Exception)
            {
                try
                {
                    // The fallback starts the executable with /n and the quoted path, blocks until
                    // that process exits, then takes the active presentation as the result.
                    var process = Process.Start(application.GetAppliationPath(), $"/n \"{filePath}\"");

                    process?.WaitForExit();

                    return application.ActivePresentation;
                }
                catch (Exception)
                {
                    // If the fallback also fails, the source file is deleted before the exception
                    // is rethrown.
                    filePath.DeleteFile();

                    throw;
                }
            }
        }

        public static PowerPoint.Presentation TryOpenPresentation(
            this PowerPoint.Application application, string filePath)
        {
            if (File.Exists(filePath) == false) return null;

            try
            {
                // ReadOnly true and Untitled false open the file itself read-only; unlike the
                // untitled variant, a failing fallback here propagates without deleting the file.
                return application.Presentations.Open(filePath, Office.MsoTriState.msoTrue,
                    Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue);
            }
            catch (Exception)
            {
                var process = Process.Start(application.GetAppliationPath(), $"/o \"{filePath}\"");

                process?.WaitForExit();

                return application.ActivePresentation;
            }
        }

        /// <summary>
        /// On cancel this returns false with filePath left empty; on OK, filePath holds the
        /// dialog's name after HandleFileName.
        /// </summary>
        public static bool TrySaveAs(this PowerPoint.Presentation presentation, string fileName, out string filePath)
        {
            filePath = string.Empty;
            var path = presentation.Path;

            var dialog = new SaveFileDialog
            {
                Filter = Resources.PresentationFileFilter,
                FilterIndex = 1,
                InitialDirectory = path,
                FileName = fileName
            };
            if (dialog.ShowDialog() != DialogResult.OK) return false;

            filePath = dialog.FileName.HandleFileName();
            // SaveCopyAs writes the copy without rebinding the presentation to the new file.
            presentation.SaveCopyAs(filePath, PowerPoint.PpSaveAsFileType.ppSaveAsDefault);

            return true;
        }

        public static async Task<bool> TrySave(this PowerPoint.Presentation presentation,
            Func<Task<DialogResult>> showDialog)
        {
            // An empty Path means the presentation was never saved to disk, so the caller's prompt
            // decides whether to pick a file; any answer other than Yes returns false.
            if (string.IsNullOrWhiteSpace(presentation.Path))
            {
                var result = await showDialog();
                if (result != DialogResult.Yes) return false;

                var path = presentation.Path;
                var name = presentation.Name;

                var dialog = new SaveFileDialog
                {
                    Filter = Resources.PresentationFileFilter,
                    FilterIndex = 1,
                    InitialDirectory = path,
                    FileName = name
                };
                if (dialog.ShowDialog() != DialogResult.OK) return false;

                // SaveAs rebinds the presentation to the chosen file, so later calls go through
                // the Saved check below instead.
                presentation.SaveAs(dialog.FileName, PowerPoint.PpSaveAsFileType.ppSaveAsDefault);

                return true;
            }

            if (presentation.Saved == Office.MsoTriState.msoTrue) return true;

            {
                var result = await showDialog();
                if (result != DialogResult.Yes) return false;

                presentation.Save();

                return true;
            }
        }

        public static PowerPoint.DocumentWindow GetActiveWindow(this PowerPoint.Presentation presentation)
        {
            // Gives null when none of the presentation's windows reports itself active.
            return presentation.Windows.OfType<PowerPoint.DocumentWindow>().FirstOrDefault(window => window.Active == Office.MsoTriState.msoTrue);
        }

        public static string SaveCopyAsToTempDirectory(this PowerPoint.Presentation presentation)
        {
            // A fresh GUID name keeps copies from colliding; nothing here deletes the file, so the
            // caller owns it.
            var filePath = Path.Combine(ProductPaths.GetTempFolder(), $"{Guid.NewGuid().ToString()}.pptx");

            // Saved as Open XML to match the .pptx extension, with TrueType font embedding off.
            presentation.SaveCopyAs(filePath, PowerPoint.PpSaveAsFileType.ppSaveAsOpenXMLPresentation, Office.MsoTriState.msoFalse);

            return filePath;
        }

        public static void TryClose(this PowerPoint.Presentation presentation)
        {
            try
            {
                if (presentation != null)
                {
                    // Marking it saved stops Close from prompting, so unsaved changes are
                    // discarded.
                    presentation.Saved = Office.MsoTriState.msoTrue;

                    presentation.Close();
                }
            }
            catch (Exception error)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(error, "fail to close presentation");
            }
        }
    }
}
