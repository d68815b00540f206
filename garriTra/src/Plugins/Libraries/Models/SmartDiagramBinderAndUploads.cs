/*
 * Limits Json.NET type lookup to classes from the assemblies and namespaces of a given diagram
 * type and of OfficeColor, and defines two uploads that register thumbnail, gallery and file
 * callbacks with the base Upload. ColorUpload draws a row of color swatches as its thumbnail and
 * writes the scheme as XML; PictureUpload passes its source path to MatchWidth for the gallery and
 * the file.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Models.OfficeColor;
using garriTra.Plugins.Libraries.Shared;
namespace garriTra.Plugins.Libraries.Models;

public class SmartDiagramSerializationBinder(Type smartDiagramType) : ISerializationBinder
{
    /// <summary>
    /// Holds classes whose namespace starts with a seed type's namespace; a seed with no namespace
    /// adds nothing, and the query is re-run on each lookup because it is never materialized.
    /// </summary>
    private readonly IEnumerable<Type> _knownTypes = new[]
    {
        smartDiagramType,
        typeof(OfficeColor)
    }.SelectMany(type => type.Assembly.GetTypes().Where(type1 => type.Namespace is { } typeNamespace && type1.Namespace != null && type1.IsClass &&
                                                                 type1.Namespace.StartsWith(typeNamespace)));

    public Type? BindToType(string? assemblyName, string typeName)
    {
        // The assembly name is ignored and an unknown name yields null; a name found twice, as
        // when both seeds share an assembly with nested namespaces, makes SingleOrDefault throw.
        return _knownTypes.SingleOrDefault(type => string.Equals(type.FullName, typeName));
    }

    public void BindToName(Type serializedType, out string assemblyName, out string typeName)
    {
        // Only the full type name is written, matching how BindToType resolves it.
        assemblyName = null;
        typeName = serializedType.FullName;
    }
}

public record ColorUpload : Upload
{
    private readonly ColorLocation _location;

    public ColorUpload(ColorLocation location, OfficeColorScheme colorScheme) : base(null, null, null, null)
    {
        this._location = location;

        HandleGalleryThumbnail(handleGallery: null, 0, handleThumbnail: thumbnail =>
        {
            var colors = colorScheme.Bases.Concat(colorScheme.Accents).Concat(colorScheme.Hyperlinks).Select(color => color.Brush.Color).ToList();

            // Each swatch takes 27 pixels (24 plus a 3-pixel gap) after a 3-pixel margin, so 10
            // colors give 273.
            var width = colors.Count * 27 + 3;
            var height = 30;
            using var bitmap = new Bitmap(width, height);

            using var g = Graphics.FromImage(bitmap);

            int x = 3;
            int y = 3;
            foreach (var color in colors)
            {
                // Alpha is dropped by rebuilding the color from R, G and B alone.
                using var brush = new SolidBrush(Color.FromArgb(color.R, color.G, color.B));

                g.FillRectangle(brush, x, y, 24, 24);

                x += 27;
            }

            bitmap.SaveJpg(thumbnail, 80);
        }, handleFile: file =>
        {
            // The saved XML carries the upload's title as the scheme name.
            colorScheme.Name = Title;
            System.IO.File.WriteAllText(file, colorScheme.ToXml());
        }, "");
    }

    public ColorLocation Location => _location;

    public enum ColorLocation
    {
        Active,
        Local
    }
}

public record PictureUpload : Upload
{
    public PictureUpload(string filePath) : base(null, null, null, null)
    {
        HandleGalleryThumbnail(handleGallery:
            (gallery, _) =>
            {
                filePath.MatchWidth(gallery, Upload.GalleryConfig.Width, 80);
            }, 1, handleThumbnail: null, handleFile: (file) =>
            {
                filePath.MatchWidth(file, 1920, 80);
            }, System.IO.Path.GetExtension(filePath));
    }
}
