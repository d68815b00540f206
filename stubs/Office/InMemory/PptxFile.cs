// Stand-in for PowerPoint's interop assembly: how the in-memory PowerPoint saves and opens files. It
// writes a plain Open XML presentation (slide size, theme colours and fonts, slides with their
// shapes, groups, pictures, picture fills, clips, lines and text, notes, animations of the main
// and interactive sequences, comments, guides, the master's layouts, document properties, a
// password as its hash, the locks a file gave its shapes) and reads such files back. Tags are not
// written; an interactive sequence is triggered by the shape of its first effect.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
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
        private static readonly XNamespace P14 = "http://schemas.microsoft.com/office/powerpoint/2010/main";
        private static readonly XNamespace P15 = "http://schemas.microsoft.com/office/powerpoint/2012/main";
        private const string CoreRel = "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties";
        private const string MediaRel = "http://schemas.microsoft.com/office/2007/relationships/media";
        private const string MasterGuidesUri = "{27BBF7A9-308A-43DC-89C8-2F10F3537804}";
        private const string MediaUri = "{DAA4B4D4-6D71-4841-9C94-3DE7FCFB9230}";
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

        /// <summary>A layout's kind as the layout part's type; other kinds are custom layouts (cust).</summary>
        private static readonly Dictionary<PpSlideLayout, string> LayoutTypes = new Dictionary<PpSlideLayout, string>
        {
            { PpSlideLayout.ppLayoutTitle, "title" },
            { PpSlideLayout.ppLayoutText, "obj" },
            { PpSlideLayout.ppLayoutTwoColumnText, "twoObj" },
            { PpSlideLayout.ppLayoutTitleOnly, "titleOnly" },
            { PpSlideLayout.ppLayoutBlank, "blank" },
        };

        private static readonly Dictionary<string, string> MediaTypes = new Dictionary<string, string>
        {
            { "png", "image/png" }, { "jpeg", "image/jpeg" }, { "gif", "image/gif" }, { "bmp", "image/bmp" }, { "tiff", "image/tiff" },
            { "emf", "image/x-emf" }, { "wmf", "image/x-wmf" }, { "svg", "image/svg+xml" },
            { "mp4", "video/mp4" }, { "m4v", "video/mp4" }, { "mov", "video/quicktime" }, { "wmv", "video/x-ms-wmv" }, { "avi", "video/avi" }, { "mpg", "video/mpeg" },
            { "mp3", "audio/mpeg" }, { "wav", "audio/wav" }, { "m4a", "audio/mp4" }, { "wma", "audio/x-ms-wma" },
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
                // Any other format throws here, including PDF (ppSaveAsPDF) and per-slide pictures
                // such as ppSaveAsPNG, whereas PowerPoint's SaveAs writes those formats as well.
                default:
                    throw Errors.Invalid("Presentation.SaveAs", "The in-memory PowerPoint saves Open XML presentations (.pptx) only, not " + format + ".");
            }
            var dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            var parts = new Dictionary<string, object>();
            var overrides = new List<(string Part, string Type)>();
            var layouts = pres.MasterImpl.Layouts;

            parts["_rels/.rels"] = Rels(("rId1", "officeDocument", "ppt/presentation.xml"), ("rId2", CoreRel, "docProps/core.xml"), ("rId3", "extended-properties", "docProps/app.xml"));

            var presRels = new List<(string, string, string)> { ("rIdM", "slideMaster", "slideMasters/slideMaster1.xml"), ("rIdT", "theme", "theme/theme1.xml"), ("rIdV", "viewProps", "viewProps.xml") };
            var slideIds = new XElement(P + "sldIdLst");
            for (var i = 0; i < pres.SlideList.Count; i++)
            {
                presRels.Add(("rIdS" + (i + 1), "slide", "slides/slide" + (i + 1) + ".xml"));
                slideIds.Add(new XElement(P + "sldId", new XAttribute("id", pres.SlideList[i].SlideID), new XAttribute(R + "id", "rIdS" + (i + 1))));
            }
            var hasNotes = pres.SlideList.Any(s => s.NotesSlide != null);
            var presentation = new XElement(P + "presentation", Ns(),
                new XElement(P + "sldMasterIdLst", new XElement(P + "sldMasterId", new XAttribute("id", 2147483648u), new XAttribute(R + "id", "rIdM"))),
                hasNotes ? new XElement(P + "notesMasterIdLst", new XElement(P + "notesMasterId", new XAttribute(R + "id", "rIdNM"))) : null,
                pres.SlideList.Count > 0 ? slideIds : null,
                new XElement(P + "sldSz", new XAttribute("cx", E(pres.SlideWidth)), new XAttribute("cy", E(pres.SlideHeight))),
                new XElement(P + "notesSz", new XAttribute("cx", 6858000), new XAttribute("cy", 9144000)),
                PasswordXml(pres.Password));
            parts["ppt/presentation.xml"] = presentation;
            overrides.Add(("/ppt/presentation.xml", CtBase + "presentationml.presentation.main+xml"));

            parts["ppt/theme/theme1.xml"] = Theme(pres);
            overrides.Add(("/ppt/theme/theme1.xml", CtBase + "theme+xml"));

            parts["ppt/viewProps.xml"] = new XElement(P + "viewPr", Ns(), new XElement(P + "slideViewPr", new XElement(P + "cSldViewPr",
                new XElement(P + "cViewPr", new XElement(P + "scale", new XElement(A + "sx", new XAttribute("n", 1), new XAttribute("d", 1)), new XElement(A + "sy", new XAttribute("n", 1), new XAttribute("d", 1))),
                    new XElement(P + "origin", new XAttribute("x", 0), new XAttribute("y", 0))),
                pres.GuidesImpl.List.Count > 0 ? new XElement(P + "guideLst", pres.GuidesImpl.List.Select(g => GuideXml(P + "guide", g))) : null)));
            overrides.Add(("/ppt/viewProps.xml", CtBase + "presentationml.viewProps+xml"));

            var masterRels = new List<(string, string, string)> { ("rIdT", "theme", "../theme/theme1.xml") };
            var layoutIds = new XElement(P + "sldLayoutIdLst");
            for (var i = 0; i < layouts.Count; i++)
            {
                masterRels.Add(("rIdL" + (i + 1), "slideLayout", "../slideLayouts/slideLayout" + (i + 1) + ".xml"));
                layoutIds.Add(new XElement(P + "sldLayoutId", new XAttribute("id", 2147483649u + (uint)i), new XAttribute(R + "id", "rIdL" + (i + 1))));
                // Each layout part gets only its type and name, with an empty shape tree, so
                // layout placeholders and layout formatting are not saved. PowerPoint writes each
                // layout's placeholders and shapes into its layout part.
                parts["ppt/slideLayouts/slideLayout" + (i + 1) + ".xml"] = new XElement(P + "sldLayout", Ns(), new XAttribute("type", LayoutTypes.TryGetValue(layouts[i].Kind, out var type) ? type : "cust"),
                    new XElement(P + "cSld", new XAttribute("name", layouts[i].Name), EmptyTree()),
                    new XElement(P + "clrMapOvr", new XElement(A + "masterClrMapping")));
                parts["ppt/slideLayouts/_rels/slideLayout" + (i + 1) + ".xml.rels"] = Rels(("rIdM", "slideMaster", "../slideMasters/slideMaster1.xml"));
                overrides.Add(("/ppt/slideLayouts/slideLayout" + (i + 1) + ".xml", CtBase + "presentationml.slideLayout+xml"));
            }
            var masterGuides = pres.MasterImpl.GuidesImpl.List;
            // One master is written, with an empty shape tree and a fixed colour map. PowerPoint
            // writes the master of every design in the presentation, with its placeholders and
            // text styles.
            parts["ppt/slideMasters/slideMaster1.xml"] = new XElement(P + "sldMaster", Ns(),
                new XElement(P + "cSld", new XAttribute("name", pres.MasterImpl.Name), EmptyTree()),
                ClrMap(),
                layoutIds,
                masterGuides.Count == 0 ? null : new XElement(P + "extLst", new XElement(P + "ext", new XAttribute("uri", MasterGuidesUri),
                    new XElement(P15 + "sldGuideLst", new XAttribute(XNamespace.Xmlns + "p15", P15), masterGuides.Select((g, i) => GuideXml(P15 + "guide", g, i + 1))))));
            parts["ppt/slideMasters/_rels/slideMaster1.xml.rels"] = Rels(masterRels.ToArray());
            overrides.Add(("/ppt/slideMasters/slideMaster1.xml", CtBase + "presentationml.slideMaster+xml"));

            var media = 0;
            var notes = 0;
            var authors = new List<CommentImpl>();
            for (var i = 0; i < pres.SlideList.Count; i++)
            {
                var slide = pres.SlideList[i];
                var rels = new List<(string, string, string)> { ("rIdL", "slideLayout", "../slideLayouts/slideLayout" + (layouts.IndexOf(slide.LayoutImpl) + 1) + ".xml") };
                var tree = EmptyTree();
                tree.Element(P + "nvGrpSpPr").Element(P + "cNvGrpSpPr").Add(LocksOf(slide));
                foreach (var shape in slide.ShapesImpl.List)
                {
                    tree.Add(ShapeXml(shape, parts, rels, ref media));
                }
                var bg = slide.FollowMasterBackground == MsoTriState.msoFalse
                    ? new XElement(P + "bg", new XElement(P + "bgPr", FillXml(slide.BackgroundShape.FillImpl, PictureFill(slide.BackgroundShape.FillImpl, parts, rels, ref media)), new XElement(A + "effectLst")))
                    : null;
                parts["ppt/slides/slide" + (i + 1) + ".xml"] = new XElement(P + "sld", Ns(),
                    new XElement(P + "cSld", slide.Name != null ? new XAttribute("name", slide.Name) : null, bg, tree),
                    new XElement(P + "clrMapOvr", new XElement(A + "masterClrMapping")),
                    TimingXml(slide));
                // Of the slide transition, only the hidden flag is written. PowerPoint also saves
                // the transition effect, its speed and its advance settings (p:transition).
                if (slide.Transition.Hidden == MsoTriState.msoTrue)
                {
                    ((XElement)parts["ppt/slides/slide" + (i + 1) + ".xml"]).SetAttributeValue("show", "0");
                }
                if (slide.NotesSlide != null)
                {
                    notes++;
                    var notesRels = new List<(string, string, string)> { ("rIdM", "notesMaster", "../notesMasters/notesMaster1.xml"), ("rIdS", "slide", "../slides/slide" + (i + 1) + ".xml") };
                    var notesTree = EmptyTree();
                    foreach (var shape in slide.NotesSlide.ShapesImpl.List)
                    {
                        notesTree.Add(ShapeXml(shape, parts, notesRels, ref media));
                    }
                    parts["ppt/notesSlides/notesSlide" + notes + ".xml"] = new XElement(P + "notes", Ns(), new XElement(P + "cSld", notesTree), new XElement(P + "clrMapOvr", new XElement(A + "masterClrMapping")));
                    parts["ppt/notesSlides/_rels/notesSlide" + notes + ".xml.rels"] = Rels(notesRels.ToArray());
                    overrides.Add(("/ppt/notesSlides/notesSlide" + notes + ".xml", CtBase + "presentationml.notesSlide+xml"));
                    rels.Add(("rIdN", "notesSlide", "../notesSlides/notesSlide" + notes + ".xml"));
                }
                if (slide.CommentList.Count > 0)
                {
                    var list = new XElement(P + "cmLst", Ns());
                    foreach (var comment in slide.CommentList)
                    {
                        var author = authors.FindIndex(a => a.Author == comment.Author);
                        if (author < 0)
                        {
                            authors.Add(comment);
                            author = authors.Count - 1;
                        }
                        list.Add(new XElement(P + "cm", new XAttribute("authorId", author), new XAttribute("dt", comment.DateTime.ToString("s", CultureInfo.InvariantCulture)), new XAttribute("idx", list.Elements().Count() + 1),
                            new XElement(P + "pos", new XAttribute("x", (long)Math.Round(comment.Left * 8)), new XAttribute("y", (long)Math.Round(comment.Top * 8))),
                            new XElement(P + "text", comment.Text)));
                    }
                    parts["ppt/comments/comment" + (i + 1) + ".xml"] = list;
                    overrides.Add(("/ppt/comments/comment" + (i + 1) + ".xml", CtBase + "presentationml.comments+xml"));
                    rels.Add(("rIdC", "comments", "../comments/comment" + (i + 1) + ".xml"));
                }
                parts["ppt/slides/_rels/slide" + (i + 1) + ".xml.rels"] = Rels(rels.ToArray());
                overrides.Add(("/ppt/slides/slide" + (i + 1) + ".xml", CtBase + "presentationml.slide+xml"));
            }
            if (hasNotes)
            {
                presRels.Add(("rIdNM", "notesMaster", "notesMasters/notesMaster1.xml"));
                parts["ppt/notesMasters/notesMaster1.xml"] = new XElement(P + "notesMaster", Ns(), new XElement(P + "cSld", EmptyTree()), ClrMap());
                parts["ppt/notesMasters/_rels/notesMaster1.xml.rels"] = Rels(("rIdT", "theme", "../theme/theme1.xml"));
                overrides.Add(("/ppt/notesMasters/notesMaster1.xml", CtBase + "presentationml.notesMaster+xml"));
            }
            if (authors.Count > 0)
            {
                presRels.Add(("rIdA", "commentAuthors", "commentAuthors.xml"));
                parts["ppt/commentAuthors.xml"] = new XElement(P + "cmAuthorLst", Ns(), authors.Select((a, i) => new XElement(P + "cmAuthor",
                    new XAttribute("id", i), new XAttribute("name", a.Author ?? string.Empty), new XAttribute("initials", a.AuthorInitials ?? string.Empty),
                    new XAttribute("lastIdx", pres.SlideList.Sum(s => s.CommentList.Count(c => c.Author == a.Author))), new XAttribute("clrIdx", i))));
                overrides.Add(("/ppt/commentAuthors.xml", CtBase + "presentationml.commentAuthors+xml"));
            }
            parts["ppt/_rels/presentation.xml.rels"] = Rels(presRels.ToArray());

            pres.Revision++;
            parts["docProps/core.xml"] = CoreXml(pres);
            overrides.Add(("/docProps/core.xml", "application/vnd.openxmlformats-package.core-properties+xml"));
            parts["docProps/app.xml"] = AppXml(pres, notes);
            overrides.Add(("/docProps/app.xml", CtBase + "extended-properties+xml"));

            var extensions = parts.Where(p => p.Value is byte[]).Select(p => Path.GetExtension(p.Key).TrimStart('.')).Distinct();
            var types = new XElement(Ct + "Types",
                new XElement(Ct + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                new XElement(Ct + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                extensions.Select(e => new XElement(Ct + "Default", new XAttribute("Extension", e), new XAttribute("ContentType", MediaType(e)))),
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

        /// <summary>The locks (a:spLocks, a:picLocks...) a file gave a shape or a slide's shape tree, written back as they were.</summary>
        private static readonly ConditionalWeakTable<object, XElement> Locks = new ConditionalWeakTable<object, XElement>();

        private static XElement LocksOf(object owner) => Locks.TryGetValue(owner, out var locks) ? new XElement(locks) : null;

        private static void KeepLocks(object owner, XElement drawingProperties)
        {
            var locks = drawingProperties?.Elements().FirstOrDefault(e => e.Name.LocalName.EndsWith("Locks"));
            Locks.Remove(owner);
            if (locks != null)
            {
                Locks.Add(owner, new XElement(locks));
            }
        }

        private static XElement ClrMap() => new XElement(P + "clrMap", new XAttribute("bg1", "lt1"), new XAttribute("tx1", "dk1"), new XAttribute("bg2", "lt2"), new XAttribute("tx2", "dk2"),
            new XAttribute("accent1", "accent1"), new XAttribute("accent2", "accent2"), new XAttribute("accent3", "accent3"), new XAttribute("accent4", "accent4"),
            new XAttribute("accent5", "accent5"), new XAttribute("accent6", "accent6"), new XAttribute("hlink", "hlink"), new XAttribute("folHlink", "folHlink"));

        /// <summary>A guide as the view settings (p:guide) and the master's extension (p15:guide) keep it: its position in eighths of a point.</summary>
        private static XElement GuideXml(XName name, GuideImpl guide, int id = 0) => new XElement(name, id > 0 ? new XAttribute("id", id) : null,
            new XAttribute("orient", guide.Orientation == PpGuideOrientation.ppHorizontalGuide ? "horz" : "vert"), new XAttribute("pos", (long)Math.Round(guide.Position * 8)));

        private static void ReadGuides(IEnumerable<XElement> guides, GuidesImpl into)
        {
            foreach (var guide in guides)
            {
                into.Add((string)guide.Attribute("orient") == "horz" ? PpGuideOrientation.ppHorizontalGuide : PpGuideOrientation.ppVerticalGuide, ((long?)guide.Attribute("pos") ?? 0) / 8f);
            }
        }

        /// <summary>
        /// The in-memory PowerPoint does not encrypt: a password is kept as the file's modify
        /// password, a salted SHA-512 hash of it (ECMA-376's password verifier).
        /// </summary>
        private static XElement PasswordXml(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return null;
            }
            const int spinCount = 100000;
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            using (var sha = SHA512.Create())
            {
                var hash = sha.ComputeHash(salt.Concat(Encoding.Unicode.GetBytes(password)).ToArray());
                for (var i = 0; i < spinCount; i++)
                {
                    hash = sha.ComputeHash(hash.Concat(BitConverter.GetBytes(i)).ToArray());
                }
                return new XElement(P + "modifyVerifier", new XAttribute("cryptProviderType", "rsaAES"), new XAttribute("cryptAlgorithmClass", "hash"),
                    new XAttribute("cryptAlgorithmType", "typeAny"), new XAttribute("cryptAlgorithmSid", 14), new XAttribute("spinCount", spinCount),
                    new XAttribute("saltData", Convert.ToBase64String(salt)), new XAttribute("hashData", Convert.ToBase64String(hash)));
            }
        }

        private static XElement CoreXml(PresentationImpl pres)
        {
            XNamespace cp = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties", dc = "http://purl.org/dc/elements/1.1/",
                dcterms = "http://purl.org/dc/terms/", xsi = "http://www.w3.org/2001/XMLSchema-instance";
            XElement Date(XName name, DateTime date) => new XElement(name, new XAttribute(xsi + "type", "dcterms:W3CDTF"), date.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
            return new XElement(cp + "coreProperties", new XAttribute(XNamespace.Xmlns + "cp", cp), new XAttribute(XNamespace.Xmlns + "dc", dc),
                new XAttribute(XNamespace.Xmlns + "dcterms", dcterms), new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                new XElement(dc + "creator", pres.Creator), new XElement(cp + "lastModifiedBy", Environment.UserName),
                new XElement(cp + "revision", pres.Revision), Date(dcterms + "created", pres.Created), Date(dcterms + "modified", DateTime.UtcNow));
        }

        /// <summary>The statistics PowerPoint keeps in docProps/app.xml: words and paragraphs of the slides' text, slides, notes, hidden slides, format, minutes of editing.</summary>
        private static XElement AppXml(PresentationImpl pres, int notes)
        {
            XNamespace ep = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";
            var paragraphs = pres.SlideList.SelectMany(s => s.ShapesImpl.AllShapes()).Where(s => s.HasText).SelectMany(s => s.Text.Value.Split('\r'))
                .Where(t => t.Trim().Length > 0).ToList();
            var size = (pres.SlideWidth, pres.SlideHeight);
            var format = size == (960f, 540f) ? "Widescreen" : size == (720f, 540f) ? "On-screen Show (4:3)" : size == (720f, 405f) ? "On-screen Show (16:9)" : "Custom";
            var version = double.TryParse(pres.App.Version, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 16;
            return new XElement(ep + "Properties",
                new XElement(ep + "TotalTime", pres.TotalTime + (int)(DateTime.UtcNow - pres.Opened).TotalMinutes),
                new XElement(ep + "Words", paragraphs.Sum(t => t.Split(new[] { ' ', '\t', '\v' }, StringSplitOptions.RemoveEmptyEntries).Length)),
                new XElement(ep + "Application", "Microsoft Office PowerPoint"),
                new XElement(ep + "PresentationFormat", format),
                new XElement(ep + "Paragraphs", paragraphs.Count),
                new XElement(ep + "Slides", pres.SlideList.Count),
                new XElement(ep + "Notes", notes),
                new XElement(ep + "HiddenSlides", pres.SlideList.Count(s => s.Transition.Hidden == MsoTriState.msoTrue)),
                new XElement(ep + "AppVersion", version.ToString("0.0000", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The main and interactive sequences as PowerPoint's timing tree: one group per effect, its preset (the effect type), class, trigger, delay and duration, on its shape.
        /// An interactive sequence starts on a click on its trigger; the in-memory PowerPoint keeps none, and names the shape of the sequence's first effect.
        /// </summary>
        private static XElement TimingXml(SlideImpl slide)
        {
            var id = 1;
            XElement Node(params object[] content) => new XElement(P + "cTn", new XAttribute("id", ++id), content);
            XElement Delay(string delay) => new XElement(P + "stCondLst", new XElement(P + "cond", new XAttribute("delay", delay)));
            XElement OnClick(XName name, SequenceImpl sequence) => new XElement(name, new XElement(P + "cond", new XAttribute("evt", "onClick"), new XAttribute("delay", 0),
                new XElement(P + "tgtEl", new XElement(P + "spTgt", new XAttribute("spid", sequence.Effects[0].ShapeImpl.Id)))));
            string Ms(float seconds) => ((int)Math.Round(seconds * 1000)).ToString(CultureInfo.InvariantCulture);
            XElement Effects(SequenceImpl effects)
            {
                var sequence = new XElement(P + "childTnLst");
                foreach (var effect in effects.Effects)
                {
                    var timing = effect.TimingImpl;
                    var node = timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerWithPrevious ? "withEffect"
                        : timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious ? "afterEffect" : "clickEffect";
                    var exit = effect.Exit == MsoTriState.msoTrue;
                    // Each effect is saved as a single visibility switch held for the effect's
                    // duration, with subtype 0, so the preset's direction and motion are not
                    // saved. PowerPoint writes the preset's own behaviours, such as fades and
                    // motion paths, under each effect.
                    var set = new XElement(P + "set",
                        new XElement(P + "cBhvr", Node(new XAttribute("dur", Ms(timing.Duration)), new XAttribute("fill", "hold")),
                            new XElement(P + "tgtEl", new XElement(P + "spTgt", new XAttribute("spid", effect.ShapeImpl.Id))),
                            new XElement(P + "attrNameLst", new XElement(P + "attrName", "style.visibility"))),
                        new XElement(P + "to", new XElement(P + "strVal", new XAttribute("val", exit ? "hidden" : "visible"))));
                    var inner = Node(new XAttribute("presetID", (int)effect.EffectType), new XAttribute("presetClass", exit ? "exit" : "entr"), new XAttribute("presetSubtype", 0),
                        new XAttribute("fill", "hold"), new XAttribute("nodeType", node), Delay(Ms(timing.TriggerDelayTime)), new XElement(P + "childTnLst", set));
                    sequence.Add(new XElement(P + "par", Node(new XAttribute("fill", "hold"), Delay(node == "clickEffect" ? "indefinite" : "0"), new XElement(P + "childTnLst", new XElement(P + "par", inner)))));
                }
                return sequence;
            }
            var main = slide.TimeLineImpl.Main;
            var sequences = new[] { main }.Concat(slide.TimeLineImpl.Interactive).Where(s => s.Effects.Count > 0).Select(s => s == main
                ? new XElement(P + "seq", new XAttribute("concurrent", 1), new XAttribute("nextAc", "seek"),
                    Node(new XAttribute("dur", "indefinite"), new XAttribute("nodeType", "mainSeq"), Effects(s)))
                : new XElement(P + "seq", new XAttribute("concurrent", 1), new XAttribute("nextAc", "seek"),
                    Node(new XAttribute("restart", "whenNotActive"), new XAttribute("fill", "hold"), new XAttribute("evtFilter", "cancelBubble"), new XAttribute("nodeType", "interactiveSeq"),
                        OnClick(P + "stCondLst", s), new XElement(P + "endSync", new XAttribute("evt", "end"), new XAttribute("delay", 0), new XElement(P + "rtn", new XAttribute("val", "all"))), Effects(s)),
                    OnClick(P + "nextCondLst", s))).ToList();
            if (sequences.Count == 0)
            {
                return null;
            }
            return new XElement(P + "timing", new XElement(P + "tnLst", new XElement(P + "par",
                new XElement(P + "cTn", new XAttribute("id", 1), new XAttribute("dur", "indefinite"), new XAttribute("restart", "never"), new XAttribute("nodeType", "tmRoot"),
                    new XElement(P + "childTnLst", sequences)))));
        }

        /// <summary>The main sequence and the interactive ones (each a further sequence, started by a click on its trigger), effect by effect.</summary>
        private static void ReadTiming(XElement timing, SlideImpl slide)
        {
            foreach (var seq in timing?.Descendants(P + "seq") ?? Enumerable.Empty<XElement>())
            {
                var interactive = (string)seq.Element(P + "cTn")?.Attribute("nodeType") == "interactiveSeq";
                var sequence = interactive ? (SequenceImpl)slide.TimeLineImpl.InteractiveSequences.Add() : slide.TimeLineImpl.Main;
                foreach (var node in seq.Descendants(P + "cTn").Where(n => n.Attribute("presetClass") != null))
                {
                    var spid = (int?)node.Descendants(P + "spTgt").FirstOrDefault()?.Attribute("spid");
                    var shape = slide.ShapesImpl.AllShapes().FirstOrDefault(s => s.Id == spid);
                    if (shape == null)
                    {
                        continue;
                    }
                    var kind = (string)node.Attribute("nodeType");
                    var effect = (EffectImpl)sequence.AddEffect(shape, (MsoAnimEffect)((int?)node.Attribute("presetID") ?? 1), MsoAnimateByLevel.msoAnimateLevelNone,
                        kind == "withEffect" ? MsoAnimTriggerType.msoAnimTriggerWithPrevious : kind == "afterEffect" ? MsoAnimTriggerType.msoAnimTriggerAfterPrevious
                        : interactive ? MsoAnimTriggerType.msoAnimTriggerOnShapeClick : MsoAnimTriggerType.msoAnimTriggerOnPageClick);
                    effect.Exit = (string)node.Attribute("presetClass") == "exit" ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    float Seconds(string ms) => int.TryParse(ms, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value / 1000f : 0;
                    effect.TimingImpl.TriggerDelayTime = Seconds((string)node.Element(P + "stCondLst")?.Element(P + "cond")?.Attribute("delay"));
                    effect.TimingImpl.Duration = Seconds((string)node.Descendants(P + "cTn").FirstOrDefault(n => n.Attribute("dur") != null)?.Attribute("dur"));
                }
            }
        }

        private static string MediaType(string extension) => MediaTypes.TryGetValue(extension.ToLowerInvariant(), out var type) ? type : "application/octet-stream";

        /// <summary>Puts a file into ppt/media and relates the part to it; the relationship's id.</summary>
        private static string Embed(Dictionary<string, object> parts, List<(string, string, string)> rels, ref int media, byte[] bytes, string ext, string type, string name = "image")
        {
            media++;
            var id = "rIdI" + media;
            parts["ppt/media/" + name + media + "." + ext] = bytes;
            rels.Add((id, type, "../media/" + name + media + "." + ext));
            return id;
        }

        private static string Extension(string file)
        {
            var ext = Path.GetExtension(file).TrimStart('.').ToLowerInvariant();
            return ext == "jpg" ? "jpeg" : ext;
        }

        /// <summary>The picture of a picture fill, embedded; null for other fills.</summary>
        private static string PictureFill(FillFormatImpl fill, Dictionary<string, object> parts, List<(string, string, string)> rels, ref int media) =>
            fill.Type == MsoFillType.msoFillPicture && fill.PictureFile != null && File.Exists(fill.PictureFile)
                ? Embed(parts, rels, ref media, File.ReadAllBytes(fill.PictureFile), Extension(fill.PictureFile), "image")
                : null;

        private static byte[] BlankPng(ShapeImpl shape)
        {
            var temp = Path.GetTempFileName();
            ImageFiles.WriteBlank(temp, "png", Math.Max(1, (int)Math.Round(shape.Width * 96 / 72)), Math.Max(1, (int)Math.Round(shape.Height * 96 / 72)), Rgb.Of(255, 255, 255));
            var bytes = File.ReadAllBytes(temp);
            File.Delete(temp);
            return bytes;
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
                new XAttribute("Id", r.Id), new XAttribute("Type", r.Type.StartsWith("http") ? r.Type : RelBase + r.Type), new XAttribute("Target", r.Target))));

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
            // The format scheme is the same for every presentation: three solid placeholder fills,
            // lines of 0.5, 1 and 1.5 points (6350, 12700 and 19050 EMU) and empty effect lists.
            // PowerPoint writes the theme's own fill, line, effect and background styles.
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

        private static XElement FillXml(FillFormatImpl fill, string picture = null)
        {
            if (fill.Visible == MsoTriState.msoFalse)
            {
                return new XElement(A + "noFill");
            }
            if (picture != null)
            {
                return new XElement(A + "blipFill", new XElement(A + "blip", new XAttribute(R + "embed", picture)), new XElement(A + "stretch", new XElement(A + "fillRect")));
            }
            if (fill.Type == MsoFillType.msoFillGradient && fill.Stops.Count > 0)
            {
                return new XElement(A + "gradFill",
                    new XElement(A + "gsLst", fill.Stops.List.Select(s => new XElement(A + "gs", new XAttribute("pos", (int)Math.Round(s.Position * 100000)), Color(s.ColorImpl)))),
                    new XElement(A + "lin", new XAttribute("ang", (int)Math.Round(fill.GradientAngle * 60000)), new XAttribute("scaled", 0)));
            }
            return new XElement(A + "solidFill", Color(fill.ForeColorImpl));
        }

        /// <summary>
        /// A line is written with only its visibility, weight and solid RGB colour. Dash style,
        /// arrowheads and transparency are dropped, though PowerPoint writes them into a:ln.
        /// </summary>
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
                    new XElement(P + "nvGrpSpPr", CNvPr(shape), new XElement(P + "cNvGrpSpPr", LocksOf(shape)), new XElement(P + "nvPr")),
                    new XElement(P + "grpSpPr", Xfrm(shape, A + "xfrm", true)));
                foreach (var child in shape.Children.List)
                {
                    group.Add(ShapeXml(child, parts, rels, ref media));
                }
                return group;
            }
            if (shape.ShapeType == MsoShapeType.msoMedia && shape.PicturePath != null && File.Exists(shape.PicturePath))
            {
                // A clip: the file is embedded (a:videoFile or a:audioFile and p14:media point at it)
                // and a blank poster picture shows it on the slide.
                var ext = Extension(shape.PicturePath);
                var audio = MediaType(ext).StartsWith("audio");
                var link = Embed(parts, rels, ref media, File.ReadAllBytes(shape.PicturePath), ext, audio ? "audio" : "video", "media");
                var embed = "rIdE" + media;
                rels.Add((embed, MediaRel, rels.Last().Item3));
                // The poster is a blank white PNG sized to the shape at 96 pixels per inch, so a
                // clip 72 points wide gets a poster 96 pixels wide. In PowerPoint, the poster
                // frame is an image taken from the clip itself unless another image is set.
                var poster = Embed(parts, rels, ref media, BlankPng(shape), "png", "image");
                return new XElement(P + "pic",
                    new XElement(P + "nvPicPr", CNvPr(shape), new XElement(P + "cNvPicPr", LocksOf(shape) ?? new XElement(A + "picLocks", new XAttribute("noChangeAspect", 1))),
                        new XElement(P + "nvPr", new XElement(A + (audio ? "audioFile" : "videoFile"), new XAttribute(R + "link", link)),
                            new XElement(P + "extLst", new XElement(P + "ext", new XAttribute("uri", MediaUri),
                                new XElement(P14 + "media", new XAttribute(XNamespace.Xmlns + "p14", P14), new XAttribute(R + "embed", embed)))))),
                    new XElement(P + "blipFill", new XElement(A + "blip", new XAttribute(R + "embed", poster)), new XElement(A + "stretch", new XElement(A + "fillRect"))),
                    new XElement(P + "spPr", Xfrm(shape, A + "xfrm"), new XElement(A + "prstGeom", new XAttribute("prst", "rect"), new XElement(A + "avLst"))));
            }
            if (shape.ShapeType == MsoShapeType.msoPicture || shape.ShapeType == MsoShapeType.msoLinkedPicture)
            {
                var picture = shape.PicturePath != null && File.Exists(shape.PicturePath);
                var id = Embed(parts, rels, ref media, picture ? File.ReadAllBytes(shape.PicturePath) : BlankPng(shape), picture ? Extension(shape.PicturePath) : "png", "image");
                return new XElement(P + "pic",
                    new XElement(P + "nvPicPr", CNvPr(shape), new XElement(P + "cNvPicPr", LocksOf(shape) ?? new XElement(A + "picLocks", new XAttribute("noChangeAspect", 1))), new XElement(P + "nvPr")),
                    new XElement(P + "blipFill", new XElement(A + "blip", new XAttribute(R + "embed", id)), new XElement(A + "stretch", new XElement(A + "fillRect"))),
                    new XElement(P + "spPr", Xfrm(shape, A + "xfrm"), new XElement(A + "prstGeom", new XAttribute("prst", "rect"), new XElement(A + "avLst")), LineXml(shape.LineImpl)));
            }
            if (shape.ShapeType == MsoShapeType.msoLine)
            {
                return new XElement(P + "cxnSp",
                    new XElement(P + "nvCxnSpPr", CNvPr(shape), new XElement(P + "cNvCxnSpPr", LocksOf(shape)), new XElement(P + "nvPr")),
                    new XElement(P + "spPr", Xfrm(shape, A + "xfrm"), new XElement(A + "prstGeom", new XAttribute("prst", "line"), new XElement(A + "avLst")), LineXml(shape.LineImpl)));
            }
            var nvPr = new XElement(P + "nvPr");
            if (shape.PlaceholderType is PpPlaceholderType ph && PlaceholderNames.TryGetValue(ph, out var phName))
            {
                nvPr.Add(new XElement(P + "ph", new XAttribute("type", phName)));
            }
            // Any kind not in Presets, freeforms included, is written as a plain "rect" preset, so
            // a freeform's nodes are lost on saving. PowerPoint writes a freeform as custom
            // geometry (a:custGeom) holding its path, and it keeps every preset shape under its
            // own name.
            var preset = Presets.TryGetValue(shape.AutoShape, out var name) ? name : "rect";
            var avLst = new XElement(A + "avLst", shape.AdjustmentsImpl.Values.Select((v, i) =>
                new XElement(A + "gd", new XAttribute("name", "adj" + (shape.AdjustmentsImpl.Values.Count > 1 ? (i + 1).ToString(CultureInfo.InvariantCulture) : string.Empty)),
                    new XAttribute("fmla", "val " + (long)Math.Round(v * 100000)))));
            return new XElement(P + "sp",
                new XElement(P + "nvSpPr", CNvPr(shape), new XElement(P + "cNvSpPr", shape.ShapeType == MsoShapeType.msoTextBox ? new XAttribute("txBox", 1) : null, LocksOf(shape)), nvPr),
                new XElement(P + "spPr", Xfrm(shape, A + "xfrm"), new XElement(A + "prstGeom", new XAttribute("prst", preset), avLst), FillXml(shape.FillImpl, PictureFill(shape.FillImpl, parts, rels, ref media)), LineXml(shape.LineImpl)),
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
                // Every paragraph gets the text's one alignment and every run gets its one font,
                // with the language fixed at en-US. PowerPoint writes each paragraph's and each
                // run's own properties.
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
                    XElement Part(string type) => RelatedPath(zip, presRels, type) is string target ? Load(zip, target) : null;
                    // Only the first slide master that the presentation's relationships name is
                    // read. PowerPoint keeps every master of a file that has several designs.
                    var masterPath = RelatedPath(zip, presRels, "slideMaster");
                    var master = masterPath != null ? Load(zip, masterPath) : null;
                    pres.MasterImpl.Name = (string)master?.Element(P + "cSld")?.Attribute("name") ?? pres.MasterImpl.Name;
                    var layouts = new Dictionary<string, CustomLayoutImpl>();
                    if (master != null)
                    {
                        // The master's own layouts, in its order, replace the default ones.
                        pres.MasterImpl.Layouts.Clear();
                        var masterRels = RelsOf(zip, masterPath);
                        foreach (var id in master.Element(P + "sldLayoutIdLst")?.Elements(P + "sldLayoutId") ?? Enumerable.Empty<XElement>())
                        {
                            if (masterRels.TryGetValue((string)id.Attribute(R + "id"), out var rel))
                            {
                                var layout = Load(zip, rel.Target);
                                var kind = LayoutTypes.FirstOrDefault(t => t.Value == (string)layout.Attribute("type")).Key;
                                layouts[rel.Target] = new CustomLayoutImpl(pres.MasterImpl, (string)layout.Element(P + "cSld")?.Attribute("name") ?? string.Empty, kind == 0 ? PpSlideLayout.ppLayoutCustom : kind);
                                pres.MasterImpl.Layouts.Add(layouts[rel.Target]);
                            }
                        }
                    }
                    ReadGuides(master?.Descendants(P15 + "guide") ?? Enumerable.Empty<XElement>(), pres.MasterImpl.GuidesImpl);
                    ReadGuides(Part("viewProps")?.Descendants(P + "guide") ?? Enumerable.Empty<XElement>(), pres.GuidesImpl);
                    var authors = Part("commentAuthors")?.Elements(P + "cmAuthor").ToDictionary(a => (int)a.Attribute("id"), a => ((string)a.Attribute("name"), (string)a.Attribute("initials")))
                        ?? new Dictionary<int, (string, string)>();
                    foreach (var id in presentation.Element(P + "sldIdLst")?.Elements(P + "sldId") ?? Enumerable.Empty<XElement>())
                    {
                        if (presRels.TryGetValue((string)id.Attribute(R + "id"), out var rel))
                        {
                            ReadSlide(pres, zip, rel.Target, (int?)id.Attribute("id") ?? 0, authors, layouts);
                        }
                    }
                    ReadProperties(pres, zip);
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

        /// <summary>The part of the given relationship type that the relationships name and the file holds; else null.</summary>
        private static string RelatedPath(ZipArchive zip, Dictionary<string, (string Type, string Target)> rels, string type)
        {
            var target = rels.Values.FirstOrDefault(r => r.Type.EndsWith("/" + type)).Target;
            return target != null && zip.GetEntry(target) != null ? target : null;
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

        private static void ReadSlide(PresentationImpl pres, ZipArchive zip, string slidePath, int slideId, Dictionary<int, (string Name, string Initials)> authors, Dictionary<string, CustomLayoutImpl> layouts)
        {
            var xml = Load(zip, slidePath);
            var rels = RelsOf(zip, slidePath);
            var file = FilesOf(zip, rels);
            var layoutPath = RelatedPath(zip, rels, "slideLayout");
            var layoutName = layoutPath != null ? (string)Load(zip, layoutPath).Element(P + "cSld")?.Attribute("name") : null;
            var layout = layouts.TryGetValue(layoutPath ?? string.Empty, out var own) ? own
                : pres.MasterImpl.Layouts.FirstOrDefault(l => l.Name == layoutName) ?? pres.MasterImpl.LayoutFor(PpSlideLayout.ppLayoutBlank);
            var slide = new SlideImpl(pres, layout, false, false, slideId);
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
                ReadFill(bgFill, slide.BackgroundShape.FillImpl, file);
            }
            var tree = cSld?.Element(P + "spTree");
            KeepLocks(slide, tree?.Element(P + "nvGrpSpPr")?.Element(P + "cNvGrpSpPr"));
            if (tree != null)
            {
                ReadShapes(tree, slide.ShapesImpl, null, file);
            }
            slide.ShapesImpl.NextId = slide.ShapesImpl.AllShapes().Select(s => s.Id).DefaultIfEmpty(1).Max() + 1;
            ReadTiming(xml.Element(P + "timing"), slide);
            var notesPath = RelatedPath(zip, rels, "notesSlide");
            var notesTree = notesPath != null ? Load(zip, notesPath).Element(P + "cSld")?.Element(P + "spTree") : null;
            if (notesTree != null)
            {
                slide.NotesSlide = new SlideImpl(pres, layout, false, true);
                slide.NotesSlide.ShapesImpl.List.Clear();
                ReadShapes(notesTree, slide.NotesSlide.ShapesImpl, null, FilesOf(zip, RelsOf(zip, notesPath)));
                slide.NotesSlide.ShapesImpl.NextId = slide.NotesSlide.ShapesImpl.AllShapes().Select(s => s.Id).DefaultIfEmpty(1).Max() + 1;
            }
            var commentsPath = RelatedPath(zip, rels, "comments");
            foreach (var cm in commentsPath != null ? Load(zip, commentsPath).Elements(P + "cm") : Enumerable.Empty<XElement>())
            {
                authors.TryGetValue((int?)cm.Attribute("authorId") ?? -1, out var author);
                var pos = cm.Element(P + "pos");
                slide.CommentList.Add(new CommentImpl(slide.CommentList, author.Name, (string)cm.Element(P + "text"))
                {
                    AuthorInitials = author.Initials,
                    Left = ((long?)pos?.Attribute("x") ?? 0) / 8f,
                    Top = ((long?)pos?.Attribute("y") ?? 0) / 8f,
                    DateTime = DateTime.TryParse((string)cm.Attribute("dt"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.Now,
                });
            }
            pres.SlideList.Add(slide);
        }

        /// <summary>The parts a part's relationships name, each copied out to a temporary file when asked for: pictures and clips are files to the in-memory PowerPoint.</summary>
        private static Func<string, string> FilesOf(ZipArchive zip, Dictionary<string, (string Type, string Target)> rels) => id =>
        {
            if (id == null || !rels.TryGetValue(id, out var rel) || zip.GetEntry(rel.Target) == null)
            {
                return null;
            }
            var file = Path.Combine(Path.GetTempPath(), "pptx-part-" + Guid.NewGuid().ToString("N") + Path.GetExtension(rel.Target));
            zip.GetEntry(rel.Target).ExtractToFile(file);
            return file;
        };

        /// <summary>Who made the file and when, how often it was saved and how long edited (docProps).</summary>
        private static void ReadProperties(PresentationImpl pres, ZipArchive zip)
        {
            var corePath = Target(zip, "", "_rels/.rels", "core-properties");
            var core = corePath != null && zip.GetEntry(corePath) != null ? Load(zip, corePath) : null;
            pres.Creator = (string)core?.Elements().FirstOrDefault(e => e.Name.LocalName == "creator") ?? pres.Creator;
            pres.Revision = int.TryParse((string)core?.Elements().FirstOrDefault(e => e.Name.LocalName == "revision"), out var revision) ? revision : 0;
            if (DateTime.TryParse((string)core?.Elements().FirstOrDefault(e => e.Name.LocalName == "created"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var created))
            {
                pres.Created = created;
            }
            var appPath = Target(zip, "", "_rels/.rels", "extended-properties");
            var app = appPath != null && zip.GetEntry(appPath) != null ? Load(zip, appPath) : null;
            pres.TotalTime = int.TryParse((string)app?.Elements().FirstOrDefault(e => e.Name.LocalName == "TotalTime"), out var minutes) ? minutes : 0;
        }

        private static void ReadShapes(XElement tree, ShapesImpl owner, ShapeImpl group, Func<string, string> file)
        {
            foreach (var element in tree.Elements())
            {
                var shape = ReadShape(element, owner, file);
                if (shape != null)
                {
                    shape.ParentGroupImpl = group;
                    owner.List.Add(shape);
                }
            }
        }

        private static ShapeImpl ReadShape(XElement element, ShapesImpl owner, Func<string, string> file)
        {
            var local = element.Name.LocalName;
            // Other elements of a shape tree are skipped and lost on reading, including graphic
            // frames such as tables, charts and SmartArt. PowerPoint opens these as shapes.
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
            var clip = nv?.Element(P + "nvPr")?.Elements().FirstOrDefault(e => e.Name == A + "videoFile" || e.Name == A + "audioFile");
            var type = local == "pic" ? clip != null ? MsoShapeType.msoMedia : MsoShapeType.msoPicture : local == "cxnSp" ? MsoShapeType.msoLine : local == "grpSp" ? MsoShapeType.msoGroup
                : nv?.Element(P + "nvPr")?.Element(P + "ph") != null ? MsoShapeType.msoPlaceholder
                : (string)nv?.Element(P + "cNvSpPr")?.Attribute("txBox") == "1" ? MsoShapeType.msoTextBox : MsoShapeType.msoAutoShape;
            var preset = (string)spPr?.Element(A + "prstGeom")?.Attribute("prst");
            // A preset that is not in Presets maps to key 0, and below that becomes
            // msoShapeRectangle. A shape with custom geometry and no prstGeom also reads as a
            // rectangle. PowerPoint reports its own kind for such a shape, or msoShapeNotPrimitive
            // with its nodes for a freeform.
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
            KeepLocks(shape, nv?.Elements().ElementAtOrDefault(1));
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
                ReadFill(spPr, shape.FillImpl, file);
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
                ReadShapes(element, shape.Children, shape, file);
            }
            if (local == "pic")
            {
                shape.PicturePath = file(clip != null ? (string)clip.Attribute(R + "link") : (string)element.Element(P + "blipFill")?.Element(A + "blip")?.Attribute(R + "embed"));
            }
            var body = element.Element(P + "txBody");
            if (body != null)
            {
                shape.Text = ReadText(body, shape);
            }
            return shape;
        }

        private static void ReadFill(XElement props, FillFormatImpl fill, Func<string, string> file)
        {
            if (props.Element(A + "noFill") != null)
            {
                fill.Visible = MsoTriState.msoFalse;
                return;
            }
            var picture = file((string)props.Element(A + "blipFill")?.Element(A + "blip")?.Attribute(R + "embed"));
            if (picture != null)
            {
                fill.UserPicture(picture);
                return;
            }
            // Only literal RGB colours (a:srgbClr) are read. A fill in a theme colour
            // (a:schemeClr) leaves the fill as it was created, and a gradient stop without srgbClr
            // reads as black (0). PowerPoint resolves theme colours through the theme.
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
                        // The whole text takes its font from the earliest properties found,
                        // whether a run's rPr or a paragraph's endParaRPr. Only the first
                        // paragraph's alignment is kept. PowerPoint keeps each run's and each
                        // paragraph's own formatting.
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
