using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ColorSpaces;
using garriTra.Helpers;
using garriTra.Models.OfficeColor;
using garriTra.Plugins.Libraries.Shared;
namespace garriTra.Plugins.Libraries.Models;

public class SmartDiagramSerializationBinder(Type smartDiagramType) : ISerializationBinder
{
    /// <summary>
    /// Allow-list: every class in the assemblies of the diagram type and OfficeColor whose
    /// namespace starts with either type's namespace. StartsWith also admits sibling namespaces
    /// that share the prefix.
    /// </summary>
    private readonly IEnumerable<Type> _knownTypes = new[]
    {
        smartDiagramType,
        typeof(OfficeColor)
    }.SelectMany(type => type.Assembly.GetTypes().Where(type1 => type.Namespace is { } typeNamespace && type1.Namespace != null && type1.IsClass &&
                                                                 type1.Namespace.StartsWith(typeNamespace)));

    public Type? BindToType(string? assemblyName, string typeName)
    {
        // Unknown names yield null instead of a type; SingleOrDefault throws if two allowed
        // classes share a full name.
        return _knownTypes.SingleOrDefault(type => string.Equals(type.FullName, typeName));
    }

    public void BindToName(Type serializedType, out string assemblyName, out string typeName)
    {
        // Only the full type name is written, so binding never depends on assembly identity.
        assemblyName = null;
        typeName = serializedType.FullName;
    }
}

public record ColorUpload : Upload
{
    private readonly ColorLocation _location;

    public ColorUpload(ColorLocation location, OfficeColorScheme colorScheme)
    {
        this._location = location;

        BuildGallery(this, createGallery: null, 0, createThumbnail: thumbnail =>
        {
            var colors = colorScheme.All.Select(color => (IRgb)color.Working.ToRgb()).ToList();

            // Each swatch takes 24 px plus a 3 px gap, after a 3 px margin: 8 colours give 8 * 27
            // + 3 = 219 px wide.
            var width = colors.Count * 27 + 3;
            var height = 30;
            using var bitmap = new Bitmap(width, height);

            using var g = Graphics.FromImage(bitmap);

            int x = 3;
            int y = 3;
            foreach (var color in colors)
            {
                using var brush = new SolidBrush(Color.FromArgb((int)color.Red, (int)color.Green, (int)color.Blue));

                g.FillRectangle(brush, x, y, 24, 24);

                x += 27;
            }

            bitmap.SaveJpg(thumbnail, Upload.ThumbnailConfig.JpgQuality);
        }, createFile: file =>
        {
            // Path must already be set by BuildGallery before this runs, since the saved XML
            // carries it as the scheme name.
            colorScheme.Name = Path;
            File.WriteAllText(file, colorScheme.Xml);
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
    public PictureUpload(string filePath)
    {
        BuildGallery(this, createGallery:
            (gallery, _) =>
            {
                filePath.MatchWidth(gallery, Upload.GalleryConfig.Width, 0, ImageHelper.Stretch.UniformToWidth, 80);
            }, 1, createThumbnail: null, createFile: (file) =>
            {
                filePath.MatchWidth(file, 1920, 0, ImageHelper.Stretch.UniformToWidth, 80);
            }, System.IO.Path.GetExtension(filePath));
    }
}
