/*
 * Applies a color scheme file or a presentation file to PowerPoint through the add-in's
 * application object, and gathers color schemes for upload. Each public method checks that its
 * input file exists, does its work, and on failure logs the error, tries to delete the input file,
 * then rethrows. The color-scheme path reads the scheme from a copy in a fresh temporary folder,
 * so `TryDelete` is used both for that folder and for the input file.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using garriTra.Helpers;
using garriTra.Models;
using garriTra.Models.OfficeColor;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Shared;
using MvvmCross;
using Vanara.PInvoke;
using Office = Microsoft.Office.Core;

namespace garriTra.Plugins.Libraries

{
    public partial class Native : INative
    {
        /// <summary>
        /// Runs synchronously and awaits only a completed task at the end. A scope value matching
        /// neither case applies nothing, and the temporary folder is still removed.
        /// </summary>
        public async Task ApplyColorScheme(ColorSchemeApplyConfig config)
        {
            var colorPath = config.FilePath;

            if (!File.Exists(colorPath))
            {
                throw new FileNotFoundException(Properties.Resources.PhraseFileNotFound);
            }

            try
            {
                var application = addin.Application;

                var tempFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("D"));

                var file = new FileInfo(colorPath);

                Directory.CreateDirectory(tempFolder);

                // OfficeColorScheme is read from a copy of the file in a fresh GUID-named folder
                // of its own; the source path is left untouched.
                file.CopyTo(Path.Combine(tempFolder, file.Name));

                var colorScheme = OfficeColorScheme.From(Path.Combine(tempFolder, file.Name));

                switch (config.Scope)
                {
                    case ColorSchemeScope.ActivePresentation:

                        // A null active presentation returns early, before the temporary folder is
                        // deleted.
                        var presentation = application.ActivePresentation;

                        if (presentation == null)
                        {
                            return;
                        }

                        ColorSchemeHelper.ApplyToPresentation(presentation, colorScheme);

                        break;
                    case ColorSchemeScope.SelectedSlideRange:

                        // The list is null when there is no active window or no slide range. The
                        // resulting exception goes to the catch block, like any other failure.
                        var slides = application.ActiveWindow?.Selection.SlideRange?.OfType<Slide>().ToList();

                        if (slides == null)
                        {
                            throw new Exception(Properties.Resources.InvalidSlides);
                        }

                        ColorSchemeHelper.ApplyToSlides(slides, colorScheme);

                        break;
                }

                TryDelete(tempFolder);
            }
            catch (Exception e)
            {
                // On any failure the file at `config.FilePath` is deleted, not the temporary copy.
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, $"{nameof(ApplyColorScheme)}.");

                TryDelete(colorPath);

                throw;
            }

            await Task.CompletedTask;
        }

        public async Task ApplyPresentation(PresentationApplyConfig config)
        {
            var path = config.FilePath;

            if (!File.Exists(path))
            {
                throw new FileNotFoundException(Properties.Resources.PhraseFileNotFound);
            }

            try
            {
                // The arguments are PowerPoint's ReadOnly = false, Untitled = true and WithWindow
                // = true. The file opens as an editable, untitled copy in a new window.
                addin.Application.Presentations.Open(path, Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue, Office.MsoTriState.msoTrue);
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, $"{nameof(ApplyPresentation)}.");

                TryDelete(path);

                throw;
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// The active presentation's theme colors come first, tagged `Active`. Each `.thmx` file
        /// directly inside the theme colors folder follows, tagged `Local`. The list is empty when
        /// neither source exists.
        /// </summary>
        public async Task<UploadResult> GetUploadData()
        {
            List<Upload> list = new List<Upload>();

            var presentation = addin.Application.ActivePresentation;

            if (presentation != null)
            {
                list.Add(new ColorUpload(ColorUpload.ColorLocation.Active, OfficeColorScheme.From(presentation.SlideMaster.Theme.ThemeColorScheme)));
            }

            var themeColorsFile = ColorSchemeHelper.ThemeColorsFolder;

            if (Directory.Exists(themeColorsFile))
            {
                var files = Directory.GetFiles(themeColorsFile, "*.thmx", SearchOption.TopDirectoryOnly);

                list.AddRange(files.Select(it => new ColorUpload(ColorUpload.ColorLocation.Local, OfficeColorScheme.From(it))));
            }

            return await Task.FromResult(new UploadResult(list));
        }

        /// <summary>
        /// A path that names a directory is deleted recursively; otherwise an existing file is
        /// deleted. A path naming neither is ignored, and any exception is swallowed, so cleanup
        /// never hides the caller's own error.
        /// </summary>
        private static void TryDelete(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                else if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
