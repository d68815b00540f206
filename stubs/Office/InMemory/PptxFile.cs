// Stand-in for PowerPoint's interop assembly: how the in-memory PowerPoint saves and opens files. It
// writes a plain Open XML presentation (slide size, theme colours and fonts, slides with their
// shapes, groups, pictures, lines and text) and reads such files back. Tags, notes, animations and
// comments are not written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    internal static class PptxFile
    {
        private static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace Pr = "http://schemas.openxmlformats.org/package/2006/relationships";
        private static readonly XNamespace Ct = "http://schemas.openxmlformats.org/package/2006/content-types";
        private const string RelBase = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
        private const string CtBase = "application/vnd.openxmlformats-officedocument.";
        private const float Emu = 12700f;

        private static readonly Dictionary<MsoAutoShapeType, string> Presets = new Dictionary<MsoAutoShapeType, string>
        {
            { MsoAutoShapeType.msoShapeRectangle, "rect" },
            { MsoAutoShapeType.msoShapeParallelogram, "parallelogram" },
            { MsoAutoShapeType.msoShapeTrapezoid, "trapezoid" },
            { MsoAutoShapeType.msoShapeDiamond, "diamond" },
            { MsoAutoShapeType.msoShapeRoundedRectangle, "roundRect" },
            { MsoAutoShapeType.msoShapeOctagon, "octagon" },
            { MsoAutoShapeType.msoShapeIsoscelesTriangle, "triangle" },
            { MsoAutoShapeType.msoShapeRightTriangle, "rtTriangle" },
            { MsoAutoShapeType.msoShapeOval, "ellipse" },
            { MsoAutoShapeType.msoShapeHexagon, "hexagon" },
            { MsoAutoShapeType.msoShapeCross, "plus" },
            { MsoAutoShapeType.msoShapeRegularPentagon, "pentagon" },
            { MsoAutoShapeType.msoShapeCan, "can" },
            { MsoAutoShapeType.msoShapeCube, "cube" },
            { MsoAutoShapeType.msoShapeBevel, "bevel" },
            { MsoAutoShapeType.msoShapeFoldedCorner, "foldedCorner" },
            { MsoAutoShapeType.msoShapeSmileyFace, "smileyFace" },
            { MsoAutoShapeType.msoShapeDonut, "donut" },
            { MsoAutoShapeType.msoShapeNoSymbol, "noSmoking" },
            { MsoAutoShapeType.msoShapeBlockArc, "blockArc" },
            { MsoAutoShapeType.msoShapeHeart, "heart" },
            { MsoAutoShapeType.msoShapeLightningBolt, "lightningBolt" },
            { MsoAutoShapeType.msoShapeSun, "sun" },
            { MsoAutoShapeType.msoShapeMoon, "moon" },
            { MsoAutoShapeType.msoShapeArc, "arc" },
            { MsoAutoShapeType.msoShapeDoubleBracket, "bracketPair" },
            { MsoAutoShapeType.msoShapeDoubleBrace, "bracePair" },
            { MsoAutoShapeType.msoShapePlaque, "plaque" },
            { MsoAutoShapeType.msoShapeLeftBracket, "leftBracket" },
            { MsoAutoShapeType.msoShapeRightBracket, "rightBracket" },
            { MsoAutoShapeType.msoShapeLeftBrace, "leftBrace" },
            { MsoAutoShapeType.msoShapeRightBrace, "rightBrace" },
            { MsoAutoShapeType.msoShapeRightArrow, "rightArrow" },
            { MsoAutoShapeType.msoShapeLeftArrow, "leftArrow" },
            { MsoAutoShapeType.msoShapeUpArrow, "upArrow" },
            { MsoAutoShapeType.msoShapeDownArrow, "downArrow" },
            { MsoAutoShapeType.msoShapeLeftRightArrow, "leftRightArrow" },
            { MsoAutoShapeType.msoShapeUpDownArrow, "upDownArrow" },
            { MsoAutoShapeType.msoShapePentagon, "homePlate" },
            { MsoAutoShapeType.msoShapeChevron, "chevron" },
            { MsoAutoShapeType.msoShapeCircularArrow, "circularArrow" },
            { MsoAutoShapeType.msoShapePie, "pie" },
            { MsoAutoShapeType.msoShapeChord, "chord" },
        };

        private static readonly Dictionary<PpPlaceholderType, string> PlaceholderNames = new Dictionary<PpPlaceholderType, string>
        {
            { PpPlaceholderType.ppPlaceholderTitle, "title" },
            { PpPlaceholderType.ppPlaceholderBody, "body" },
            { PpPlaceholderType.ppPlaceholderCenterTitle, "ctrTitle" },
            { PpPlaceholderType.ppPlaceholderSubtitle, "subTitle" },
            { PpPlaceholderType.ppPlaceholderObject, "obj" },
            { PpPlaceholderType.ppPlaceholderChart, "chart" },
            { PpPlaceholderType.ppPlaceholderTable, "tbl" },
            { PpPlaceholderType.ppPlaceholderSlideNumber, "sldNum" },
            { PpPlaceholderType.ppPlaceholderHeader, "hdr" },
            { PpPlaceholderType.ppPlaceholderFooter, "ftr" },
            { PpPlaceholderType.ppPlaceholderDate, "dt" },
            { PpPlaceholderType.ppPlaceholderPicture, "pic" },
            { PpPlaceholderType.ppPlaceholderMediaClip, "media" },
            { PpPlaceholderType.ppPlaceholderOrgChart, "dgm" },
            { PpPlaceholderType.ppPlaceholderBitmap, "clipArt" },
        };

        private static long E(float points) => (long)Math.Round(points * Emu);

        private static float Pt(XAttribute emu) => emu == null ? 0 : long.Parse(emu.Value, CultureInfo.InvariantCulture) / Emu;

        // ---------------------------------------------------------------- writing

        internal static void Write(PresentationImpl pres, string path, PpSaveAsFileType format)
        {
            switch (format)
            {
                case PpSaveAsFileType.ppSaveAsDefault:
                case PpSaveAsFileType.ppSaveAsOpenXMLPresentation:
                case PpSaveAsFileType.ppSaveAsPresentation:
                    break;
                default:
                    throw Errors.Invalid("Presentation.SaveAs", "The in-memory PowerPoint saves Open XML presentations (.pptx) only, not " + format + ".");
            }
            if (!string.IsNullOrEmpty(pres.Password))
            {
                throw Errors.Invalid("Presentation.SaveAs", "The in-memory PowerPoint cannot write password-protected (encrypted) files.");
            }
            var dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            var parts = new Dictionary<string, object>();
            var overrides = new List<(string Part, string Type)>();
            var layouts = pres.MasterImpl.Layouts;

            parts["_rels/.rels"] = Rels(("rId1", "officeDocument", "ppt/presentation.xml"));

            var presRels = new List<(string, string, string)> { ("rIdM", "slideMaster", "slideMasters/slideMaster1.xml"), ("rIdT", "theme", "theme/theme1.xml") };
            var slideIds = new XElement(P + "sldIdLst");
            for (var i = 0; i < pres.SlideList.Count; i++)
            {
                presRels.Add(("rIdS" + (i + 1), "slide", "slides/slide" + (i + 1) + ".xml"));
                slideIds.Add(new XElement(P + "sldId", new XAttribute("id", pres.SlideList[i].SlideID), new XAttribute(R + "id", "rIdS" + (i + 1))));
            }
            var presentation = new XElement(P + "presentation", Ns(),
                new XElement(P + "sldMasterIdLst", new XElement(P + "sldMasterId", new XAttribute("id", 2147483648u), new XAttribute(R + "id", "rIdM"))),
                pres.SlideList.Count > 0 ? slideIds : null,
                new XElement(P + "sldSz", new XAttribute("cx", E(pres.SlideWidth)), new XAttribute("cy", E(pres.SlideHeight))),
                new XElement(P + "notesSz", new XAttribute("cx", 6858000), new XAttribute("cy", 9144000)));
            parts["ppt/presentation.xml"] = presentation;
            parts["ppt/_rels/presentation.xml.rels"] = Rels(presRels.ToArray());
            overrides.Add(("/ppt/presentation.xml", CtBase + "presentationml.presentation.main+xml"));

            parts["ppt/theme/theme1.xml"] = Theme(pres);
            overrides.Add(("/ppt/theme/theme1.xml", CtBase + "theme+xml"));

            var masterRels = new List<(string, string, string)> { ("rIdT", "theme", "../theme/theme1.xml") };
            var layoutIds = new XElement(P + "sldLayoutIdLst");
            for (var i = 0; i < layouts.Count; i++)
            {
                masterRels.Add(("rIdL" + (i + 1), "slideLayout", "../slideLayouts/slideLayout" + (i + 1) + ".xml"));
                layoutIds.Add(new XElement(P + "sldLayoutId", new XAttribute("id", 2147483649u + (uint)i), new XAttribute(R + "id", "rIdL" + (i + 1))));
                parts["ppt/slideLayouts/slideLayout" + (i + 1) + ".xml"] = new XElement(P + "sldLayout", Ns(),
                    new XElement(P + "cSld", new XAttribute("name", layouts[i].Name), EmptyTree()),
                    new XElement(P + "clrMapOvr", new XElement(A + "masterClrMapping")));
                parts["ppt/slideLayouts/_rels/slideLayout" + (i + 1) + ".xml.rels"] = Rels(("rIdM", "slideMaster", "../slideMasters/slideMaster1.xml"));
                overrides.Add(("/ppt/slideLayouts/slideLayout" + (i + 1) + ".xml", CtBase + "presentationml.slideLayout+xml"));
            }
            parts["ppt/slideMasters/slideMaster1.xml"] = new XElement(P + "sldMaster", Ns(),
                new XElement(P + "cSld", EmptyTree()),
                new XElement(P + "clrMap", new XAttribute("bg1", "lt1"), new XAttribute("tx1", "dk1"), new XAttribute("bg2", "lt2"), new XAttribute("tx2", "dk2"),
                    new XAttribute("accent1", "accent1"), new XAttribute("accent2", "accent2"), new XAttribute("accent3", "accent3"), new XAttribute("accent4", "accent4"),
                    new XAttribute("accent5", "accent5"), new XAttribute("accent6", "accent6"), new XAttribute("hlink", "hlink"), new XAttribute("folHlink", "folHlink")),
                layoutIds);
            parts["ppt/slideMasters/_rels/slideMaster1.xml.rels"] = Rels(masterRels.ToArray());
            overrides.Add(("/ppt/slideMasters/slideMaster1.xml", CtBase + "presentationml.slideMaster+xml"));

            var media = 0;
            for (var i = 0; i < pres.SlideList.Count; i++)
            {
                var slide = pres.SlideList[i];
                var rels = new List<(string, string, string)> { ("rIdL", "slideLayout", "../slideLayouts/slideLayout" + (layouts.IndexOf(slide.LayoutImpl) + 1) + ".xml") };
                var tree = EmptyTree();
                foreach (var shape in slide.ShapesImpl.List)
                {
                    tree.Add(ShapeXml(shape, parts, rels, ref media));
                }
                var bg = slide.FollowMasterBackground == MsoTriState.msoFalse
                    ? new XElement(P + "bg", new XElement(P + "bgPr", FillXml(slide.BackgroundShape.FillImpl), new XElement(A + "effectLst")))
                    : null;
                parts["ppt/slides/slide" + (i + 1) + ".xml"] = new XElement(P + "sld", Ns(),
                    new XElement(P + "cSld", slide.Name != null ? new XAttribute("name", slide.Name) : null, bg, tree),
                    new XElement(P + "clrMapOvr", new XElement(A + "masterClrMapping")));
                if (slide.Transition.Hidden == MsoTriState.msoTrue)
                {
                    ((XElement)parts["ppt/slides/slide" + (i + 1) + ".xml"]).SetAttributeValue("show", "0");
                }
                parts["ppt/slides/_rels/slide" + (i + 1) + ".xml.rels"] = Rels(rels.ToArray());
                overrides.Add(("/ppt/slides/slide" + (i + 1) + ".xml", CtBase + "presentationml.slide+xml"));
            }

            var types = new XElement(Ct + "Types",
                new XElement(Ct + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                new XElement(Ct + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                new XElement(Ct + "Default", new XAttribute("Extension", "png"), new XAttribute("ContentType", "image/png")),
                new XElement(Ct + "Default", new XAttribute("Extension", "jpeg"), new XAttribute("ContentType", "image/jpeg")),
                new XElement(Ct + "Default", new XAttribute("Extension", "gif"), new XAttribute("ContentType", "image/gif")),
                new XElement(Ct + "Default", new XAttribute("Extension", "bmp"), new XAttribute("ContentType", "image/bmp")),
                overrides.Select(o => new XElement(Ct + "Override", new XAttribute("PartName", o.Part), new XAttribute("ContentType", o.Type))));

            var temp = path + ".tmp";
            using (var zip = ZipFile.Open(temp, ZipArchiveMode.Create))
            {
                Put(zip, "[Content_Types].xml", types);
                foreach (var part in parts)
                {
                    if (part.Value is XElement xml)
                    {
                        Put(zip, part.Key, xml);
                    }
                    else
                    {
                        var entry = zip.CreateEntry(part.Key);
                        using (var stream = entry.Open())
                        {
                            var bytes = (byte[])part.Value;
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.Move(temp, path);
        }

        private static XAttribute[] Ns() => new[]
        {
            new XAttribute(XNamespace.Xmlns + "a", A),
            new XAttribute(XNamespace.Xmlns + "r", R),
            new XAttribute(XNamespace.Xmlns + "p", P),
        };

        private static void Put(ZipArchive zip, string name, XElement xml)
        {
            var entry = zip.CreateEntry(name);
            using (var stream = entry.Open())
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n");
                writer.Write(xml.ToString(SaveOptions.DisableFormatting));
            }
        }

        private static XElement Rels(params (string Id, string Type, string Target)[] rels) =>
            new XElement(Pr + "Relationships", rels.Select(r => new XElement(Pr + "Relationship",
                new XAttribute("Id", r.Id), new XAttribute("Type", RelBase + r.Type), new XAttribute("Target", r.Target))));

        private static XElement EmptyTree() => new XElement(P + "spTree",
            new XElement(P + "nvGrpSpPr", new XElement(P + "cNvPr", new XAttribute("id", 1), new XAttribute("name", "")), new XElement(P + "cNvGrpSpPr"), new XElement(P + "nvPr")),
            new XElement(P + "grpSpPr", new XElement(A + "xfrm", new XElement(A + "off", new XAttribute("x", 0), new XAttribute("y", 0)),
                new XElement(A + "ext", new XAttribute("cx", 0), new XAttribute("cy", 0)),
                new XElement(A + "chOff", new XAttribute("x", 0), new XAttribute("y", 0)),
                new XElement(A + "chExt", new XAttribute("cx", 0), new XAttribute("cy", 0)))));

        private static XElement Theme(PresentationImpl pres)
        {
            XElement Solid(string scheme) => new XElement(A + "solidFill", new XElement(A + "schemeClr", new XAttribute("val", scheme)));
            XElement Line(int w) => new XElement(A + "ln", new XAttribute("w", w), Solid("phClr"));
            var fonts = pres.Theme.FontScheme.ToXml();
            fonts.Attribute(XNamespace.Xmlns + "a")?.Remove();
            return new XElement(A + "theme", new XAttribute(XNamespace.Xmlns + "a", A), new XAttribute("name", pres.MasterImpl.Name),
                new XElement(A + "themeElements",
                    pres.Theme.Colors.ToXml(),
                    fonts,
                    new XElement(A + "fmtScheme", new XAttribute("name", "Office"),
                        new XElement(A + "fillStyleLst", Solid("phClr"), Solid("phClr"), Solid("phClr")),
                        new XElement(A + "lnStyleLst", Line(6350), Line(12700), Line(19050)),
                        new XElement(A + "effectStyleLst",
                            new XElement(A + "effectStyle", new XElement(A + "effectLst")),
                            new XElement(A + "effectStyle", new XElement(A + "effectLst")),
                            new XElement(A + "effectStyle", new XElement(A + "effectLst"))),
                        new XElement(A + "bgFillStyleLst", Solid("phClr"), Solid("phClr"), Solid("phClr")))));
        }

        private static XElement Color(ColorFormatImpl color) => new XElement(A + "srgbClr", new XAttribute("val", Rgb.ToHex(color.RGB)));

        private static XElement FillXml(FillFormatImpl fill)
        {
            if (fill.Visible == MsoTriState.msoFalse)
            {
                return new XElement(A + "noFill");
            }
            if (fill.Type == MsoFillType.msoFillGradient && fill.Stops.Count > 0)
            {
                return new XElement(A + "gradFill",
                    new XElement(A + "gsLst", fill.Stops.List.Select(s => new XElement(A + "gs", new XAttribute("pos", (int)Math.Round(s.Position * 100000)), Color(s.ColorImpl)))),
                    new XElement(A + "lin", new XAttribute("ang", (int)Math.Round(fill.GradientAngle * 60000)), new XAttribute("scaled", 0)));
            }
            return new XElement(A + "solidFill", Color(fill.ForeColorImpl));
        }

        private static XElement LineXml(LineFormatImpl line) =>
            line.Visible == MsoTriState.msoFalse
                ? new XElement(A + "ln", new XElement(A + "noFill"))
                : new XElement(A + "ln", new XAttribute("w", E(line.Weight)), new XElement(A + "solidFill", Color(line.ForeColorImpl)));

        private static XElement Xfrm(ShapeImpl shape, XName name, bool group = false)
        {
            var xfrm = new XElement(name,
                shape.Rotation != 0 ? new XAttribute("rot", (long)Math.Round(shape.Rotation * 60000)) : null,
                shape.HorizontalFlipValue ? new XAttribute("flipH", 1) : null,
                shape.VerticalFlipValue ? new XAttribute("flipV", 1) : null,
                new XElement(A + "off", new XAttribute("x", E(shape.Left)), new XAttribute("y", E(shape.Top))),
                new XElement(A + "ext", new XAttribute("cx", E(shape.Width)), new XAttribute("cy", E(shape.Height))));
            if (group)
            {
                xfrm.Add(new XElement(A + "chOff", new XAttribute("x", E(shape.Left)), new XAttribute("y", E(shape.Top))),
                    new XElement(A + "chExt", new XAttribute("cx", E(shape.Width)), new XAttribute("cy", E(shape.Height))));
            }
            return xfrm;
        }

        private static XElement CNvPr(ShapeImpl shape) => new XElement(P + "cNvPr", new XAttribute("id", shape.Id), new XAttribute("name", shape.Name),
            string.IsNullOrEmpty(shape.AlternativeText) ? null : new XAttribute("descr", shape.AlternativeText),
            string.IsNullOrEmpty(shape.Title) ? null : new XAttribute("title", shape.Title),
            shape.Visible == MsoTriState.msoFalse ? new XAttribute("hidden", 1) : null);

        private static XElement ShapeXml(ShapeImpl shape, Dictionary<string, object> parts, List<(string, string, string)> rels, ref int media)
        {
            if (shape.IsGroup)
            {
                var group = new XElement(P + "grpSp",
                    new XElement(P + "nvGrpSpPr", CNvPr(shape), new XElement(P + "cNvGrpSpPr"), new XElement(P + "nvPr")),
                    new XElement(P + "grpSpPr", Xfrm(shape, A + "xfrm", true)));
                foreach (var child in shape.Children.List)
                {
                    group.Add(ShapeXml(child, parts, rels, ref media));
                }
                return group;
            }
            if (shape.ShapeType == MsoShapeType.msoPicture || shape.ShapeType == MsoShapeType.msoLinkedPicture)
            {
                media++;
                var ext = "png";
                byte[] bytes;
                if (shape.PicturePath != null && File.Exists(shape.PicturePath))
                {
                    bytes = File.ReadAllBytes(shape.PicturePath);
                    var e = Path.GetExtension(shape.PicturePath).TrimStart('.').ToLowerInvariant();
                    ext = e == "jpg" ? "jpeg" : e;
                }
                else
                {
                    var temp = Path.GetTempFileName();
                    ImageFiles.WriteBlank(temp, "png", (int)Math.Round(shape.Width * 96 / 72), (int)Math.Round(shape.Height * 96 / 72), Rgb.Of(255, 255, 255));
                    bytes = File.ReadAllBytes(temp);
                    File.Delete(temp);
                }
                var id = "rIdI" + media;
                parts["ppt/media/image" + media + "." + ext] = bytes;
                rels.Add((id, "image", "../media/image" + media + "." + ext));
                return new XElement(P + "pic",
                    new XElement(P + "nvPicPr", CNvPr(shape), new XElement(P + "cNvPicPr", new XElement(A + "picLocks", new XAttribute("noChangeAspect", 1))), new XElement(P + "nvPr")),
                    new XElement(P + "blipFill", new XElement(A + "blip", new XAttribute(R + "embed", id)), new XElement(A + "stretch", new XElement(A + "fillRect"))),
                    new XElement(P + "spPr", Xfrm(shape, A + "xfrm"), new XElement(A + "prstGeom", new XAttribute("prst", "rect"), new XElement(A + "avLst")), LineXml(shape.LineImpl)));
            }
            if (shape.ShapeType == MsoShapeType.msoLine)
            {
                return new XElement(P + "cxnSp",
                    new XElement(P + "nvCxnSpPr", CNvPr(shape), new XElement(P + "cNvCxnSpPr"), new XElement(P + "nvPr")),
                    new XElement(P + "spPr", Xfrm(shape, A + "xfrm"), new XElement(A + "prstGeom", new XAttribute("prst", "line"), new XElement(A + "avLst")), LineXml(shape.LineImpl)));
            }
            var nvPr = new XElement(P + "nvPr");
            if (shape.PlaceholderType is PpPlaceholderType ph && PlaceholderNames.TryGetValue(ph, out var phName))
            {
                nvPr.Add(new XElement(P + "ph", new XAttribute("type", phName)));
            }
            var preset = Presets.TryGetValue(shape.AutoShape, out var name) ? name : "rect";
            var avLst = new XElement(A + "avLst", shape.AdjustmentsImpl.Values.Select((v, i) =>
                new XElement(A + "gd", new XAttribute("name", "adj" + (shape.AdjustmentsImpl.Values.Count > 1 ? (i + 1).ToString(CultureInfo.InvariantCulture) : string.Empty)),
                    new XAttribute("fmla", "val " + (long)Math.Round(v * 100000)))));
            return new XElement(P + "sp",
                new XElement(P + "nvSpPr", CNvPr(shape), new XElement(P + "cNvSpPr", shape.ShapeType == MsoShapeType.msoTextBox ? new XAttribute("txBox", 1) : null), nvPr),
                new XElement(P + "spPr", Xfrm(shape, A + "xfrm"), new XElement(A + "prstGeom", new XAttribute("prst", preset), avLst), FillXml(shape.FillImpl), LineXml(shape.LineImpl)),
                shape.HasText ? TextXml(shape.Text) : null);
        }

        private static XElement TextXml(TextStore text)
        {
            var font = text.FontImpl;
            var body = new XElement(P + "txBody",
                new XElement(A + "bodyPr",
                    new XAttribute("wrap", text.WordWrap == MsoTriState.msoFalse ? "none" : "square"),
                    new XAttribute("lIns", E(text.MarginLeft)), new XAttribute("tIns", E(text.MarginTop)),
                    new XAttribute("rIns", E(text.MarginRight)), new XAttribute("bIns", E(text.MarginBottom)),
                    text.TextToFitShape ? new XElement(A + "normAutofit") : text.AutoSize == PpAutoSize.ppAutoSizeShapeToFitText ? new XElement(A + "spAutoFit") : null),
                new XElement(A + "lstStyle"));
            var align = text.ParagraphImpl.Alignment == PpParagraphAlignment.ppAlignCenter ? "ctr"
                : text.ParagraphImpl.Alignment == PpParagraphAlignment.ppAlignRight ? "r"
                : text.ParagraphImpl.Alignment == PpParagraphAlignment.ppAlignJustify ? "just" : "l";
            var paragraphs = text.Value.Split('\r');
            for (var i = 0; i < paragraphs.Length; i++)
            {
                var level = text.IndentLevels.TryGetValue(i + 1, out var l) ? l : 1;
                var p = new XElement(A + "p", new XElement(A + "pPr", new XAttribute("algn", align), level > 1 ? new XAttribute("lvl", level - 1) : null));
                XElement RunProps(XName name) => new XElement(name, new XAttribute("lang", "en-US"),
                    new XAttribute("sz", (int)Math.Round(font.Size * 100)),
                    font.Bold == MsoTriState.msoTrue ? new XAttribute("b", 1) : null,
                    font.Italic == MsoTriState.msoTrue ? new XAttribute("i", 1) : null,
                    font.Underline == MsoTriState.msoTrue ? new XAttribute("u", "sng") : null,
                    new XElement(A + "solidFill", Color(font.ColorImpl)),
                    string.IsNullOrEmpty(font.Name) ? null : new XElement(A + "latin", new XAttribute("typeface", font.Name)),
                    string.IsNullOrEmpty(font.NameFarEast) ? null : new XElement(A + "ea", new XAttribute("typeface", font.NameFarEast)));
                var lines = paragraphs[i].Split('\v');
                for (var j = 0; j < lines.Length; j++)
                {
                    if (j > 0)
                    {
                        p.Add(new XElement(A + "br", RunProps(A + "rPr")));
                    }
                    if (lines[j].Length > 0)
                    {
                        p.Add(new XElement(A + "r", RunProps(A + "rPr"), new XElement(A + "t", lines[j])));
                    }
                }
                p.Add(RunProps(A + "endParaRPr"));
                body.Add(p);
            }
            return body;
        }

        // ---------------------------------------------------------------- reading

        /// <summary>Reads an Open XML presentation into an empty presentation; false when the file is not one.</summary>
        internal static bool TryRead(PresentationImpl pres, string path)
        {
            try
            {
                using (var zip = ZipFile.OpenRead(path))
                {
                    var presPath = Target(zip, "", "_rels/.rels", "officeDocument");
                    if (presPath == null)
                    {
                        return false;
                    }
                    var presentation = Load(zip, presPath);
                    var size = presentation.Element(P + "sldSz");
                    if (size != null)
                    {
                        pres.PageSetupImpl.SlideWidth = Pt(size.Attribute("cx"));
                        pres.PageSetupImpl.SlideHeight = Pt(size.Attribute("cy"));
                    }
                    var presRels = RelsOf(zip, presPath);
                    var themePath = presRels.Values.FirstOrDefault(r => r.Type.EndsWith("/theme")).Target;
                    if (themePath != null)
                    {
                        ReadTheme(pres, Load(zip, themePath));
                    }
                    foreach (var id in presentation.Element(P + "sldIdLst")?.Elements(P + "sldId") ?? Enumerable.Empty<XElement>())
                    {
                        if (presRels.TryGetValue((string)id.Attribute(R + "id"), out var rel))
                        {
                            ReadSlide(pres, zip, rel.Target);
                        }
                    }
                }
                return true;
            }
            catch (InvalidDataException)
            {
                return false;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        private static XElement Load(ZipArchive zip, string part)
        {
            var entry = zip.GetEntry(part) ?? throw new InvalidDataException("Missing part " + part);
            using (var stream = entry.Open())
            {
                return XDocument.Load(stream).Root;
            }
        }

        private static Dictionary<string, (string Type, string Target)> RelsOf(ZipArchive zip, string part)
        {
            var dir = Path.GetDirectoryName(part)?.Replace('\\', '/') ?? string.Empty;
            var relsPath = (dir.Length > 0 ? dir + "/" : "") + "_rels/" + Path.GetFileName(part) + ".rels";
            var result = new Dictionary<string, (string, string)>();
            if (zip.GetEntry(relsPath) == null)
            {
                return result;
            }
            foreach (var rel in Load(zip, relsPath).Elements(Pr + "Relationship"))
            {
                result[(string)rel.Attribute("Id")] = ((string)rel.Attribute("Type"), Resolve(dir, (string)rel.Attribute("Target")));
            }
            return result;
        }

        private static string Resolve(string dir, string target)
        {
            if (target.StartsWith("/"))
            {
                return target.TrimStart('/');
            }
            var parts = (dir.Length > 0 ? dir + "/" + target : target).Split('/').ToList();
            for (var i = 0; i < parts.Count; i++)
            {
                if (parts[i] == "..")
                {
                    parts.RemoveAt(i);
                    if (i > 0)
                    {
                        parts.RemoveAt(i - 1);
                        i--;
                    }
                    i--;
                }
            }
            return string.Join("/", parts);
        }

        private static string Target(ZipArchive zip, string dir, string relsPath, string type)
        {
            if (zip.GetEntry(relsPath) == null)
            {
                return null;
            }
            var rel = Load(zip, relsPath).Elements(Pr + "Relationship").FirstOrDefault(r => ((string)r.Attribute("Type")).EndsWith("/" + type));
            return rel == null ? null : Resolve(dir, (string)rel.Attribute("Target"));
        }

        private static void ReadTheme(PresentationImpl pres, XElement theme)
        {
            var scheme = theme.Descendants(A + "clrScheme").FirstOrDefault();
            if (scheme != null)
            {
                for (var i = 0; i < ThemeColorSchemeImpl.SlotNames.Length; i++)
                {
                    var slot = scheme.Element(A + ThemeColorSchemeImpl.SlotNames[i]);
                    var value = (string)slot?.Element(A + "srgbClr")?.Attribute("val") ?? (string)slot?.Element(A + "sysClr")?.Attribute("lastClr");
                    if (value != null)
                    {
                        pres.Theme.Colors.Slots[i].RGB = Rgb.FromHex(value);
                    }
                }
            }
            var fonts = theme.Descendants(A + "fontScheme").FirstOrDefault();
            if (fonts != null)
            {
                pres.Theme.FontScheme.MajorFontsImpl.Read(fonts.Element(A + "majorFont"));
                pres.Theme.FontScheme.MinorFontsImpl.Read(fonts.Element(A + "minorFont"));
            }
        }

        private static void ReadSlide(PresentationImpl pres, ZipArchive zip, string slidePath)
        {
            var xml = Load(zip, slidePath);
            var rels = RelsOf(zip, slidePath);
            var layoutName = rels.Values.Where(r => r.Type.EndsWith("/slideLayout")).Select(r =>
                (string)Load(zip, r.Target).Element(P + "cSld")?.Attribute("name")).FirstOrDefault();
            var layout = pres.MasterImpl.Layouts.FirstOrDefault(l => l.Name == layoutName) ?? pres.MasterImpl.LayoutFor(PpSlideLayout.ppLayoutBlank);
            var slide = new SlideImpl(pres, layout, false);
            var cSld = xml.Element(P + "cSld");
            slide.Name = (string)cSld?.Attribute("name") ?? slide.Name;
            if ((string)xml.Attribute("show") == "0")
            {
                slide.Transition.Hidden = MsoTriState.msoTrue;
            }
            var bgFill = cSld?.Element(P + "bg")?.Element(P + "bgPr");
            if (bgFill != null)
            {
                slide.FollowMasterBackground = MsoTriState.msoFalse;
                ReadFill(bgFill, slide.BackgroundShape.FillImpl);
            }
            var tree = cSld?.Element(P + "spTree");
            if (tree != null)
            {
                ReadShapes(tree, slide.ShapesImpl, null);
            }
            slide.ShapesImpl.NextId = slide.ShapesImpl.AllShapes().Select(s => s.Id).DefaultIfEmpty(1).Max() + 1;
            pres.SlideList.Add(slide);
        }

        private static void ReadShapes(XElement tree, ShapesImpl owner, ShapeImpl group)
        {
            foreach (var element in tree.Elements())
            {
                var shape = ReadShape(element, owner);
                if (shape != null)
                {
                    shape.ParentGroupImpl = group;
                    owner.List.Add(shape);
                }
            }
        }

        private static ShapeImpl ReadShape(XElement element, ShapesImpl owner)
        {
            var local = element.Name.LocalName;
            if (element.Name.Namespace != P || local != "sp" && local != "pic" && local != "cxnSp" && local != "grpSp")
            {
                return null;
            }
            var nv = element.Elements().FirstOrDefault();
            var cNvPr = nv?.Element(P + "cNvPr");
            var spPr = element.Element(P + (local == "grpSp" ? "grpSpPr" : "spPr"));
            var xfrm = spPr?.Element(A + "xfrm");
            var off = xfrm?.Element(A + "off");
            var ext = xfrm?.Element(A + "ext");
            var type = local == "pic" ? MsoShapeType.msoPicture : local == "cxnSp" ? MsoShapeType.msoLine : local == "grpSp" ? MsoShapeType.msoGroup
                : nv?.Element(P + "nvPr")?.Element(P + "ph") != null ? MsoShapeType.msoPlaceholder
                : (string)nv?.Element(P + "cNvSpPr")?.Attribute("txBox") == "1" ? MsoShapeType.msoTextBox : MsoShapeType.msoAutoShape;
            var preset = (string)spPr?.Element(A + "prstGeom")?.Attribute("prst");
            var autoShape = Presets.FirstOrDefault(p => p.Value == preset).Key;
            var shape = new ShapeImpl(owner, (int?)cNvPr?.Attribute("id") ?? owner.AllocId(), (string)cNvPr?.Attribute("name") ?? string.Empty, type,
                local == "cxnSp" || local == "grpSp" ? MsoAutoShapeType.msoShapeMixed : autoShape == 0 ? MsoAutoShapeType.msoShapeRectangle : autoShape, Pt(off?.Attribute("x")), Pt(off?.Attribute("y")), Pt(ext?.Attribute("cx")), Pt(ext?.Attribute("cy")))
            {
                AlternativeText = (string)cNvPr?.Attribute("descr") ?? string.Empty,
                Title = (string)cNvPr?.Attribute("title") ?? string.Empty,
                Visible = (string)cNvPr?.Attribute("hidden") == "1" ? MsoTriState.msoFalse : MsoTriState.msoTrue,
                Rotation = xfrm?.Attribute("rot") == null ? 0 : long.Parse((string)xfrm.Attribute("rot"), CultureInfo.InvariantCulture) / 60000f,
                HorizontalFlipValue = (string)xfrm?.Attribute("flipH") == "1",
                VerticalFlipValue = (string)xfrm?.Attribute("flipV") == "1",
                IsConnector = local == "cxnSp",
            };
            var ph = (string)nv?.Element(P + "nvPr")?.Element(P + "ph")?.Attribute("type");
            if (type == MsoShapeType.msoPlaceholder)
            {
                shape.PlaceholderType = ph == null ? PpPlaceholderType.ppPlaceholderObject : PlaceholderNames.FirstOrDefault(p => p.Value == ph).Key;
                if (shape.PlaceholderType == 0)
                {
                    shape.PlaceholderType = PpPlaceholderType.ppPlaceholderBody;
                }
            }
            foreach (var gd in spPr?.Element(A + "prstGeom")?.Element(A + "avLst")?.Elements(A + "gd") ?? Enumerable.Empty<XElement>())
            {
                var fmla = ((string)gd.Attribute("fmla") ?? string.Empty).Split(' ');
                if (fmla.Length == 2 && fmla[0] == "val" && long.TryParse(fmla[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var v))
                {
                    shape.AdjustmentsImpl.Values.Add(v / 100000f);
                }
            }
            if (spPr != null)
            {
                ReadFill(spPr, shape.FillImpl);
                var ln = spPr.Element(A + "ln");
                if (ln != null)
                {
                    shape.LineImpl.Visible = ln.Element(A + "noFill") != null ? MsoTriState.msoFalse : MsoTriState.msoTrue;
                    shape.LineImpl.Weight = ln.Attribute("w") != null ? Pt(ln.Attribute("w")) : shape.LineImpl.Weight;
                    var color = (string)ln.Element(A + "solidFill")?.Element(A + "srgbClr")?.Attribute("val");
                    if (color != null)
                    {
                        shape.LineImpl.ForeColorImpl.RGB = Rgb.FromHex(color);
                    }
                }
            }
            if (local == "grpSp")
            {
                shape.Children = new ShapesImpl(owner.Pres, shape);
                ReadShapes(element, shape.Children, shape);
            }
            var body = element.Element(P + "txBody");
            if (body != null)
            {
                shape.Text = ReadText(body, shape);
            }
            return shape;
        }

        private static void ReadFill(XElement props, FillFormatImpl fill)
        {
            if (props.Element(A + "noFill") != null)
            {
                fill.Visible = MsoTriState.msoFalse;
                return;
            }
            var solid = (string)props.Element(A + "solidFill")?.Element(A + "srgbClr")?.Attribute("val");
            if (solid != null)
            {
                fill.SetSolid(Rgb.FromHex(solid));
                return;
            }
            var gradient = props.Element(A + "gradFill");
            if (gradient != null)
            {
                foreach (var gs in gradient.Element(A + "gsLst")?.Elements(A + "gs") ?? Enumerable.Empty<XElement>())
                {
                    var color = (string)gs.Element(A + "srgbClr")?.Attribute("val");
                    fill.Stops.Insert(color == null ? 0 : Rgb.FromHex(color), ((int?)gs.Attribute("pos") ?? 0) / 100000f);
                }
                fill.SetGradient();
                fill.GradientAngle = ((int?)gradient.Element(A + "lin")?.Attribute("ang") ?? 0) / 60000f;
            }
        }

        private static TextStore ReadText(XElement body, ShapeImpl shape)
        {
            var text = new TextStore(shape, string.Empty, 18, 0);
            var bodyPr = body.Element(A + "bodyPr");
            if (bodyPr != null)
            {
                text.WordWrap = (string)bodyPr.Attribute("wrap") == "none" ? MsoTriState.msoFalse : MsoTriState.msoTrue;
                text.AutoSize = bodyPr.Element(A + "spAutoFit") != null ? PpAutoSize.ppAutoSizeShapeToFitText : PpAutoSize.ppAutoSizeNone;
                text.TextToFitShape = bodyPr.Element(A + "normAutofit") != null;
                text.MarginLeft = bodyPr.Attribute("lIns") != null ? Pt(bodyPr.Attribute("lIns")) : text.MarginLeft;
                text.MarginTop = bodyPr.Attribute("tIns") != null ? Pt(bodyPr.Attribute("tIns")) : text.MarginTop;
                text.MarginRight = bodyPr.Attribute("rIns") != null ? Pt(bodyPr.Attribute("rIns")) : text.MarginRight;
                text.MarginBottom = bodyPr.Attribute("bIns") != null ? Pt(bodyPr.Attribute("bIns")) : text.MarginBottom;
            }
            var paragraphs = new List<string>();
            XElement firstProps = null;
            var index = 0;
            foreach (var p in body.Elements(A + "p"))
            {
                index++;
                var level = (int?)p.Element(A + "pPr")?.Attribute("lvl");
                if (level != null)
                {
                    text.IndentLevels[index] = level.Value + 1;
                }
                if (index == 1)
                {
                    var align = (string)p.Element(A + "pPr")?.Attribute("algn");
                    text.ParagraphImpl.Alignment = align == "ctr" ? PpParagraphAlignment.ppAlignCenter : align == "r" ? PpParagraphAlignment.ppAlignRight : align == "just" ? PpParagraphAlignment.ppAlignJustify : PpParagraphAlignment.ppAlignLeft;
                }
                var sb = new StringBuilder();
                foreach (var piece in p.Elements())
                {
                    if (piece.Name == A + "r" || piece.Name == A + "fld")
                    {
                        sb.Append((string)piece.Element(A + "t"));
                        firstProps = firstProps ?? piece.Element(A + "rPr");
                    }
                    else if (piece.Name == A + "br")
                    {
                        sb.Append('\v');
                    }
                }
                firstProps = firstProps ?? p.Element(A + "endParaRPr");
                paragraphs.Add(sb.ToString());
            }
            text.Value = string.Join("\r", paragraphs);
            if (firstProps != null)
            {
                var font = text.FontImpl;
                font.Size = firstProps.Attribute("sz") != null ? (int)firstProps.Attribute("sz") / 100f : font.Size;
                font.Bold = (string)firstProps.Attribute("b") == "1" ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                font.Italic = (string)firstProps.Attribute("i") == "1" ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                font.Underline = firstProps.Attribute("u") != null && (string)firstProps.Attribute("u") != "none" ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                font.Name = (string)firstProps.Element(A + "latin")?.Attribute("typeface") ?? font.Name;
                font.NameFarEast = (string)firstProps.Element(A + "ea")?.Attribute("typeface") ?? font.NameFarEast;
                var color = (string)firstProps.Element(A + "solidFill")?.Element(A + "srgbClr")?.Attribute("val");
                if (color != null)
                {
                    font.ColorImpl.RGB = Rgb.FromHex(color);
                }
            }
            return text;
        }
    }
}
