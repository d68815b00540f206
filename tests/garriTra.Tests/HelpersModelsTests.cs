/*
 * Exercises the shared helper and model classes one job at a time: base64 and validation checks,
 * unit conversion and MD5, zip and stream writing, deep cloning, the drawing XML used to build and
 * insert shapes, JSON settings, colour spaces, proxy headers and saved content configuration.
 * Tests that write to disk create a uniquely named temporary folder and delete it in a finally
 * block or right after reading. The shape tests rewrite a zipped clipboard template through a
 * callback on its drawing canvas, then reopen the result as a zip and read the drawing entry back
 * as text. Two tests build a fresh plug-in container and a slide in the in-memory PowerPoint to
 * check that icon XML which is not a plain shape adds nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Shape = DocumentFormat.OpenXml.Drawing.Shape;
using garriTra.Helpers.CloneHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.Md5Helper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.StreamHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.ColorSpaces;
using garriTra.Models.ColorSpaces.Comparisons;
using garriTra.Models.Content;
using garriTra.Models.Proxy;
using Xunit;
using ModelsBase64 = garriTra.Models.Helpers.Base64StringHelper;

namespace garriTra.Tests
{
    /// <summary>
    /// The jobs that only the Helpers (041) and Models (042) parts hold.
    /// </summary>
    public class HelpersModelsTests
    {
        [Fact]
        public void Helpers_text_checks_and_base64()
        {
            // The round trip uses CJK characters, so the helper's encoding must keep non-ASCII
            // text intact.
            Assert.Equal("中文 text", Base64StringHelper.DecodeFromBase64String(Base64StringHelper.EncodeToBase64String("中文 text")));
            // Letters mixed with digits pass while letters alone fail, so the rule needs both
            // kinds.
            Assert.True(PasswordValidationHelper.Validate("abcd1234"));
            Assert.False(PasswordValidationHelper.Validate("abcdefgh"));
            // An address with nothing after the @ is rejected.
            Assert.True(EmailValidationHelper.Validate("someone@mail.example"));
            Assert.False(EmailValidationHelper.Validate("someone@"));
        }

        [Fact]
        public void Helpers_unit_conversion_and_md5()
        {
            Assert.Equal(72, garriTra.Helpers.UnitConverter.InchToPoint(1));
            // The comparison allows ten decimal places, since 2.54 / 2.54 may not come out as
            // exactly 1 in floating point.
            Assert.Equal(1, garriTra.Helpers.UnitConverter.CentimeterToInch(2.54), 10);
            // The digest is expected as 32 lowercase hexadecimal characters with no separators.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", HashHelper.HashBytes(Encoding.ASCII.GetBytes("abc")));
        }

        [Fact]
        public void Helpers_zip_from_files_and_stream_to_file()
        {
            // The "N" format gives a GUID without hyphens; the folder and everything in it are
            // removed recursively in the finally block.
            var dir = Path.Combine(Path.GetTempPath(), "helpers-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var file = Path.Combine(dir, "a.txt");
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes("hello")))
                {
                    // The stream is written out to a.txt first, and that file is then the only
                    // input to the zip.
                    StreamHelper.WriteStreamToFile(stream, file);
                }
                var zip = Path.Combine(dir, "out.zip");
                ZipFileHelper.CreateFromFiles(new[] { file }, zip);

                using (var archive = ZipFile.OpenRead(zip))
                using (var reader = new StreamReader(archive.Entries.Single().Open()))
                {
                    // The archive must hold exactly one entry, named a.txt and containing the text
                    // written earlier.
                    Assert.Equal("a.txt", archive.Entries.Single().Name);
                    Assert.Equal("hello", reader.ReadToEnd());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// A plain type with a reference-typed array, used to show the clone copies nested objects
        /// instead of sharing them.
        /// </summary>
        public class Sample
        {
            public string Name { get; set; }
            public int[] Values { get; set; }
        }

        [Fact]
        public void Helpers_deep_clone_copies_nested_values()
        {
            var source = new Sample { Name = "n", Values = new[] { 1, 2 } };
            var copy = source.DeepClone();

            // NotSame with Equal shows the array was copied element for element, not shared by
            // reference.
            Assert.NotSame(source.Values, copy.Values);
            Assert.Equal(source.Values, copy.Values);
            Assert.Equal("n", copy.Name);
        }

        /// <summary>
        /// Its only property carries JsonIgnore, so a clone made through Json.NET's default
        /// serialisation would drop it.
        /// </summary>
        public class SampleWithIgnored
        {
            [Newtonsoft.Json.JsonIgnore]
            public string Note { get; set; }
        }

        [Fact]
        public void Helpers_deep_clone_copies_a_member_the_serializer_ignores()
        {
            var copy = new SampleWithIgnored { Note = "kept" }.DeepClone();

            // The value survives cloning, so the clone does not skip members that Json.NET
            // ignores.
            Assert.Equal("kept", copy.Note);
        }

        /// <summary>The helper's clipboard template (its internal resource ShapeZip).</summary>
        internal static byte[] ShapeTemplate() =>
            (byte[])typeof(ShapeXmlHelper).Assembly.GetType("garriTra.Helpers.Properties.Resources")
                .GetProperty("ShapeZip", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void Helpers_shape_template_holds_one_shape_on_its_canvas()
        {
            int shapes = 0;
            // The callback gets the drawing canvas, counts its shapes and renames the single one;
            // Single would throw if there were more.
            using (var rewritten = ShapeXmlHelper.ReplaceDrawingStream(new MemoryStream(ShapeTemplate()), canvas =>
                   {
                       shapes = canvas.Descendants<Shape>().Count();
                       canvas.Descendants<Shape>().Single().NonVisualShapeProperties.NonVisualDrawingProperties.Name = "Renamed";
                   }))
            using (var archive = new ZipArchive(new MemoryStream(rewritten.ToArray())))
            using (var reader = new StreamReader(archive.GetEntry(ShapeXmlHelper.DrawingEntryFileName).Open()))
            {
                Assert.Equal(1, shapes);
                // The new name appears in the drawing entry read back from the rewritten zip, so
                // edits made in the callback are saved.
                Assert.Contains("name=\"Renamed\"", reader.ReadToEnd());
            }
        }

        [Fact]
        public void Helpers_icon_xml_that_is_no_shape_inserts_nothing()
        {
            // A mocked IMvxLog is registered so the helper can log while handling XML it does not
            // insert.
            AddinStart.NewPluginContainer().RegisterSingleton(new Moq.Mock<MvvmCross.Logging.IMvxLog>().Object);
            var slide = AddinStart.NewSlide(new Microsoft.Office.Interop.PowerPoint.ApplicationClass());

            // The cxnSp element is a connector, not an sp shape, so InsertIcon returns null and
            // the slide gets no shape.
            Assert.Null(ShapeXmlHelper.InsertIcon(slide, "<a:cxnSp xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" />"));
            Assert.Equal(0, slide.Shapes.Count);
        }

        [Fact]
        public void Helpers_add_in_icon_xml_that_is_no_shape_pastes_nothing_from_the_clipboard()
        {
            AddinStart.NewPluginContainer();
            var slide = AddinStart.NewSlide(new Microsoft.Office.Interop.PowerPoint.ApplicationClass());
            // A shape copied earlier is still on the clipboard.
            slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, 0, 0, 50, 50).Copy();

            Assert.Null(ShapeHelper.InsertIcon(slide, "<a:cxnSp xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" />"));
            // The count stays 1, the rectangle alone, so nothing from the clipboard was pasted
            // when the XML was rejected.
            Assert.Equal(1, slide.Shapes.Count);
        }

        [Fact]
        public void Helpers_add_in_icon_replaces_the_geometry_of_a_shape_selected_inside_a_group()
        {
            AddinStart.NewPluginContainer();
            const string a = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"";
            // The template's shape (id 2) copied inside its group, as PowerPoint copies a group.
            var grouped = ShapeHelper.ReplaceDrawingStream(new MemoryStream(garriTra.Properties.Resources.lorneRixShapesHelper), canvas =>
            {
                var shape = canvas.GetFirstChild<Shape>();
                shape.Remove();
                // The template's first shape is moved into a new group with id 3, keeping its own
                // XML unchanged inside grpSp.
                canvas.AppendChild(new DocumentFormat.OpenXml.Drawing.GroupShape("<a:grpSp " + a + "><a:nvGrpSpPr><a:cNvPr id=\"3\" name=\"Group\"/><a:cNvGrpSpPr/></a:nvGrpSpPr><a:grpSpPr/>" + shape.OuterXml + "</a:grpSp>"));
            });
            // ReplaceDrawingStream leaves the stream positioned at its end, and BuildShapeStream
            // must read it from the beginning.
            grouped.Position = 0;
            var icon = "<a:sp " + a + "><a:nvSpPr><a:cNvPr id=\"1\" name=\"Icon\"/><a:cNvSpPr/></a:nvSpPr><a:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"914400\" cy=\"914400\"/></a:xfrm>"
                + "<a:custGeom><a:avLst/><a:gdLst/><a:ahLst/><a:cxnLst/><a:rect l=\"0\" t=\"0\" r=\"r\" b=\"b\"/><a:pathLst><a:path w=\"10\" h=\"10\"><a:moveTo><a:pt x=\"0\" y=\"0\"/></a:moveTo><a:lnTo><a:pt x=\"10\" y=\"10\"/></a:lnTo></a:path></a:pathLst></a:custGeom></a:spPr></a:sp>";
            // BuildShapeStream is private, so reflection is used; the int array passes the shape
            // id 2 from the template.
            var build = typeof(ShapeHelper).GetMethod("BuildShapeStream", BindingFlags.NonPublic | BindingFlags.Static);

            using (var rewritten = (MemoryStream)build.Invoke(null, new object[] { grouped, icon, false, new[] { 2 } }))
            using (var archive = new ZipArchive(new MemoryStream(rewritten.ToArray())))
            using (var reader = new StreamReader(archive.GetEntry(ShapeHelper.DrawingEntryFileName).Open()))
            {
                var drawing = reader.ReadToEnd();
                Assert.Contains("custGeom", drawing);
                // The icon's custGeom replaced the preset geometry of the grouped shape instead of
                // being added next to it.
                Assert.DoesNotContain("prstGeom", drawing);
            }
        }

        private class EmptySettings : System.Configuration.ApplicationSettingsBase
        {
            /// <summary>
            /// The setting's default value is empty, which is the case GetJsonSetting is checked
            /// against here.
            /// </summary>
            [System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")]
            public string Value => (string)this[nameof(Value)];
        }

        [Fact]
        public void Helpers_empty_json_setting_gives_null_for_a_string_or_an_abstract_type()
        {
            var settings = new EmptySettings();
            Assert.Null(settings.GetJsonSetting<string>(nameof(EmptySettings.Value)));
            // With the true flag, a requested abstract type such as Stream also gives null rather
            // than an instance.
            Assert.Null(settings.GetJsonSetting<Stream>(nameof(EmptySettings.Value), true));
        }

        [Fact]
        public void Models_colour_spaces_convert_through_rgb()
        {
            var red = new Rgb(255, 0, 0);

            var hsl = red.To<Hsl>();
            // Red converts to hue 0, saturation 100 and lightness 50, so HSL is expressed in
            // degrees and percent.
            Assert.Equal(0, hsl.H, 3);
            Assert.Equal(100, hsl.S, 3);
            Assert.Equal(50, hsl.L, 3);

            var cmyk = red.To<Cmyk>();
            // CMYK channels here are fractions from 0 to 1, unlike the percent scale of HSL.
            Assert.Equal(new[] { 0d, 1, 1, 0 }, new[] { cmyk.C, cmyk.M, cmyk.Y, cmyk.K });

            var white = new Rgb(255, 255, 255).To<Lab>();
            Assert.Equal(100, white.L, 1);

            // These Lab values lie close to pure red, so rounding to whole numbers brings back R
            // 255 and G 0.
            var back = new Lab { L = 53.24, A = 80.09, B = 67.2 }.To<Rgb>();
            Assert.Equal(255, back.R, 0);
            Assert.Equal(0, back.G, 0);
        }

        [Fact]
        public void Models_office_long_hex_and_colour_distance()
        {
            var rgb = new Rgb(1, 2, 3);
            // Office colour numbers put red in the low byte: 1 + 2 × 256 + 3 × 65536 = 197121.
            Assert.Equal(1 + 2 * 256 + 3 * 65536, rgb.To<ColorSpaceLong>().Value);
            Assert.Equal(3, new ColorSpaceLong(1 + 2 * 256 + 3 * 65536).To<Rgb>().B);

            Assert.Equal("010203", rgb.To<ColorSpaceHex>().Value);
            // The hex form is written without a leading #, yet parsing accepts one, as in #FF8000.
            Assert.Equal(255, new ColorSpaceHex("#FF8000").To<Rgb>().R);

            // Identical colours are 0 apart, and near-black against white is more than 90 apart in
            // the CIE 1976 distance.
            Assert.Equal(0, rgb.Compare(new Rgb(1, 2, 3), new Cie1976Comparison()), 6);
            Assert.True(rgb.Compare(new Rgb(255, 255, 255), new Cie1976Comparison()) > 90);
        }

        [Fact]
        public void Models_proxy_authorization_and_base64()
        {
            var header = new NetworkCredential("user", "pass").GetAuthorization();
            // The header is "Basic " followed by base64 of the UTF-8 bytes of user:pass; an empty
            // password gives null.
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:pass")), header);
            Assert.Null(new NetworkCredential("user", "").GetAuthorization());

            Assert.Equal("文本", ModelsBase64.Decode(ModelsBase64.Encode("文本")));
        }

        [Fact]
        public void Models_saved_config_names_its_files_without_their_folder()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var config = new ConfigModel { UniqueId = "id", Translations = new List<TranslationModel> { new TranslationModel("en") { Thumbnail = Path.Combine(folder, "id-thumbnail.png") } } };

            // SaveConfig returns the path of the file it wrote, which is read before the folder is
            // deleted.
            var json = File.ReadAllText(garriTra.Models.Helpers.ContentHelper.SaveConfig(config, folder));
            Directory.Delete(folder, true);

            // The thumbnail was given as a full path inside the folder but is saved as the file
            // name alone.
            Assert.Contains("\"thumbnail\":\"id-thumbnail.png\"", json);
        }

        [Fact]
        public void Models_strings_come_from_their_resource_table()
        {
            Assert.Equal("Try Premium", garriTra.Models.Properties.Resources.UpgradePremium_Trial);
        }
    }
}
