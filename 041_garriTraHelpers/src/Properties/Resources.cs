using System.IO;
using System.IO.Compression;
using System.Text;

namespace garriTra.Helpers.Properties
{
    /// <summary>
    ///     Helpers 的资源.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        ///     剪贴板 "Art::GVML ClipFormat" 的模板包：drawing1.xml 的锁定画布上只有一个矩形，
        ///     插入图标时 ShapeXmlHelper 把它换成图标的几何形状再粘贴.
        /// </summary>
        internal static byte[] ShapeZip
        {
            get
            {
                using (var memory = new MemoryStream())
                {
                    using (var archive = new ZipArchive(memory, ZipArchiveMode.Create, true))
                    {
                        AddEntry(archive, "[Content_Types].xml",
                            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                            "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                            "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                            "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                            "<Override PartName=\"/clipboard/drawings/drawing1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.drawing+xml\"/>" +
                            "</Types>");
                        AddEntry(archive, "_rels/.rels",
                            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                            "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                            "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"clipboard/drawings/drawing1.xml\"/>" +
                            "</Relationships>");
                        AddEntry(archive, "clipboard/drawings/drawing1.xml",
                            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                            "<a:graphic xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\">" +
                            "<a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/lockedCanvas\">" +
                            "<lc:lockedCanvas xmlns:lc=\"http://schemas.openxmlformats.org/drawingml/2006/lockedCanvas\">" +
                            "<a:nvGrpSpPr><a:cNvPr id=\"0\" name=\"\"/><a:cNvGrpSpPr/></a:nvGrpSpPr>" +
                            "<a:grpSpPr/>" +
                            "<a:sp><a:nvSpPr><a:cNvPr id=\"2\" name=\"Icon\"/><a:cNvSpPr/></a:nvSpPr>" +
                            "<a:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"914400\" cy=\"914400\"/></a:xfrm>" +
                            "<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></a:spPr></a:sp>" +
                            "</lc:lockedCanvas></a:graphicData></a:graphic>");
                    }
                    return memory.ToArray();
                }
            }
        }

        private static void AddEntry(ZipArchive archive, string name, string content)
        {
            using (var writer = new StreamWriter(archive.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write(content);
            }
        }
    }
}
