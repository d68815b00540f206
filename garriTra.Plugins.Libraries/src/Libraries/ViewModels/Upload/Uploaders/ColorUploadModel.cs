/*
 * Builds color scheme uploads in two parts. ColorUploaderViewModel collects the candidates: the
 * active presentation's theme color scheme when a presentation is open, plus each .xml file in the
 * user color scheme folder. GenerateUpload wraps each path string or ThemeColorScheme in a
 * ColorUploadModel and yields null for any other item. When packaged, ColorUploadModel draws a PNG
 * thumbnail of the accent colors as a row of circles, saves the scheme under the upload title,
 * rewrites that file in compressed form and then defers to the base packaging.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ColorSpaces.Converters;
using garriTra.Helpers.TextHelper;
using garriTra.Helpers.ApplicationHelper;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Models.Session.Content;
using garriTra.Models.OfficeColor;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using IO.Swagger.Client.ColorLibrary.Models;
using ColorSpaces;
using Color = System.Drawing.Color;
using Graphics = System.Drawing.Graphics;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    /// <summary>
    /// model for color upload
    /// </summary>
    public partial class ColorUploadModel : Models.Content.UploadModel
    {
        public ColorLocation Location { get; }
        public OfficeColorScheme OfficeColorScheme { get; }

        public override string ToZipFile(string folder)
        {
            var accents = OfficeColorScheme.Accents.Select(color => color.Brush.ToRgb()).ToList();
            const int offsetX = 3;
            const int diameter = 24;
            const int offsetY = 3;
            const int height = 30;

            // Each circle takes its diameter plus one gap, and one more gap closes the row; six
            // accents give 6 * (24 + 3) + 3 = 165 px. A height of 30 leaves 3 px above and below
            // each 24 px circle.
            var thumbnailWidth = accents.Count * (diameter + offsetX) + offsetX;
            using (var thumbnailImage = new Bitmap(thumbnailWidth, height))
            {
                using (var graphics = Graphics.FromImage(thumbnailImage))
                {
                    var x = offsetX;
                    var y = offsetY;

                    foreach (var accent in accents)
                    {
                        // Color.FromArgb throws if any component falls outside 0 to 255, so the
                        // converted RGB values must already sit in that range.
                        using (var brush = new SolidBrush(Color.FromArgb((int)accent.R, (int)accent.G, (int)accent.B)))
                        {
                            graphics.FillEllipse(brush, x, y, diameter, diameter);
                            // Circles start at x = 3, 30, 57 and so on, each one 27 px after the
                            // previous.
                            x += diameter + offsetX;
                        }
                    }
                }

                var thumbnailFilePath = Path.Combine(folder, UploadHelper.GetThumbnailName(UniqueId));
                thumbnailImage.Save(thumbnailFilePath, ImageFormat.Png);
                Thumbnail = thumbnailFilePath;

                var colorSchemeFilePath = Path.Combine(folder, UploadHelper.GetFileName(UniqueId));
                // The shared scheme is renamed to the upload title before saving, so the written
                // file carries that title.
                OfficeColorScheme.Name = Title;
                OfficeColorScheme.SaveToFile(colorSchemeFilePath);
                // SaveToFile writes plain text. That text is read back and the same path is
                // overwritten with its compressed form, so File ends up pointing at compressed
                // content.
                var contents = System.IO.File.ReadAllText(colorSchemeFilePath);
                CompressorHelper.WriteCompressedStringToFile(colorSchemeFilePath, contents);
                File = colorSchemeFilePath;

                // The base packaging is called only after Thumbnail and File hold the new paths.
                return base.ToZipFile(folder);
            }
        }
    }

    /// <summary>
    /// upload color view model
    /// </summary>
    public class ColorUploaderViewModel : CommonItemUploaderViewModel<object>
    {
        /// <inheritdoc />
        public ColorUploaderViewModel()
            : base(ContentKind.Color, Version.Ppt2007)
        {
        }

        /// <inheritdoc />
        protected override Task<bool> BeforePreLoad()
        {
            var colorSchemes = new List<object>();
            // With no open presentation, only the files from the user folder are offered.
            if (ActivePresentation != null)
            {
                var master = ActivePresentation.SlideMaster;
                var scheme = master.Theme.ThemeColorScheme;
                colorSchemes.Add(scheme);
            }

            var userFolderPath = ColorSchemeHelper.ColorSchemesUserFolderPath;
            if (Directory.Exists(userFolderPath))
            {
                // The search is not recursive; only top-level files matching *.xml are added.
                var files = Directory.GetFiles(userFolderPath, "*.xml");
                colorSchemes.AddRange(files);
            }

            // The list replaces any earlier selection even when it is empty. An empty but non-null
            // list still lets BeforePreSelect go on.
            SelectedItems = colorSchemes;
            return Task.FromResult(true);
        }

        /// <inheritdoc />
        protected override Task<Models.Content.UploadModel> GenerateUpload(object item)
        {
            switch (item)
            {
                case string s:
                    var file = new ColorUploadModel(s);
                    return Task.FromResult<Models.Content.UploadModel>(file);

                case Microsoft.Office.Core.ThemeColorScheme themeScheme:
                    var theme = new ColorUploadModel(themeScheme);
                    return Task.FromResult<Models.Content.UploadModel>(theme);

                default:
                    // This null is appended to PreUploads as it is by GenerateUploadItems.
                    return Task.FromResult<Models.Content.UploadModel>(null);
            }
        }
    }
}
