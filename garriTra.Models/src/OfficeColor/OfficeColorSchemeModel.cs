using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models.Properties;
using GalaSoft.MvvmLight;
using Microsoft.Office.Core;
using Newtonsoft.Json;

namespace garriTra.Models.OfficeColor
{
    /// <summary>
    /// <para xml:lang="zh-cn">颜色方案模型</para>
    /// <para xml:lang="en">The color scheme model</para>
    /// </summary>
    [DataContract]
    public class OfficeColorSchemeModel : ViewModelBase
    {
        private ColorSchemeLocation _location;
        [DataMember]
        public ColorSchemeLocation Location
        {
            get { return _location; }
            set { Set(ref _location, value); }
        }

        private string _filePath;
        [DataMember]
        public string FilePath
        {
            get { return _filePath; }
            set { Set(ref _filePath, value); }
        }

        private string _name;
        [DataMember]
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }



        private OfficeColorScheme _colorScheme;
        [DataMember]
        public OfficeColorScheme ColorScheme
        {
            get { return _colorScheme; }
            set { Set(ref _colorScheme, value); }
        }


        /// <summary>
        /// <para xml:lang="zh-cn">通过文件路径创建颜色方案模型</para>
        /// <para xml:lang="en">Creates the color scheme model by file path</para>
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="colorSchemeLocation"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OfficeColorSchemeModel FromXmlFilePath(string filePath, ColorSchemeLocation colorSchemeLocation = ColorSchemeLocation.Custom, string name = null)
        {
            // A null name falls back to the name read from the XML file itself.
            var officeColorScheme = OfficeColorScheme.From(filePath);
            return new OfficeColorSchemeModel
            {
                Location = colorSchemeLocation,
                FilePath = filePath,
                Name = name ?? officeColorScheme.Name,
                ColorScheme = officeColorScheme
            };
        }


        /// <summary>
        /// <para xml:lang="zh-cn">通过 PowerPoint 的 ThemeColorScheme 创建颜色方案</para>
        /// <para xml:lang="en">Creates the color scheme model from the PowerPoint ThemeColorScheme</para>
        /// </summary>
        /// <param name="themeColorScheme"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OfficeColorSchemeModel FromThemeColorScheme(ThemeColorScheme themeColorScheme)
        {
            // The scheme is written to a freshly generated path so it can be read back through the
            // same XML loading path as any file-based scheme; the model's FilePath then points at
            // this generated file.
            var filePath = FileHelper.GetRandomFilePath();

            themeColorScheme.Save(filePath);

            // The display name always comes from the resource string here, overriding whatever
            // name the saved XML carries.
            return FromXmlFilePath(filePath, ColorSchemeLocation.Custom, Resources.ColorLibrary_NewColorSchemeName);
        }

        /// <summary>
        /// <para xml:lang="zh-cn">克隆本颜色方案</para>
        /// <para xml:lang="en">Clones this model</para>
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OfficeColorSchemeModel Clone()
        {
            // Replace makes deserialization build new collection and object instances instead of
            // adding to ones the constructor may already create, so the clone does not end up with
            // duplicated or default entries mixed in.
            var settings = new JsonSerializerSettings {ObjectCreationHandling = ObjectCreationHandling.Replace};

            // A JSON round trip yields a deep copy, so editing the clone's ColorScheme leaves this
            // model untouched.
            return JsonConvert.DeserializeObject<OfficeColorSchemeModel>(
                JsonConvert.SerializeObject(this), settings);
        }



        /// <summary>
        /// <para xml:lang="zh-cn">保存到 XML 文件</para>
        /// <para xml:lang="en">Save to XML file</para>
        /// </summary>
        /// <param name="xmlFilePath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Save(string xmlFilePath)
        {
            // FilePath is updated before writing, so it reflects the new path even if the save
            // then throws.
            FilePath = xmlFilePath;
            ColorScheme.Name = Name;
            System.IO.File.WriteAllText(xmlFilePath, ColorScheme.ToXml());
        }
    }


}
