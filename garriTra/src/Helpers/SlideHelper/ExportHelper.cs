/*
 * Turns PowerPoint slides into standalone files, using COM interop to read the live presentation
 * and the Open XML SDK to edit the saved package. Export first asks PowerPoint to render the slide
 * as a PNG at the given path. If that throws, it writes a one-slide presentation to the same path
 * instead, then strips the layouts, masters and embedded fonts that slide does not need.
 * PublishSlides saves a temporary copy of the presentation and writes one "n.pptx" per requested
 * slide number into a folder, each holding that slide with only its own master, theme and layout.
 * GetMaxSlideMasterId gives the starting value used to renumber master and layout ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.SlideHelper
{
    /// <summary>
    /// Extension methods over interop objects that keep no state between calls.
    /// </summary>
    public static class ExportHelper
    {
        /// <summary>
        /// The file left at filePath is a PNG if PowerPoint's export succeeds, otherwise a trimmed
        /// .pptx, so callers get different formats depending on which path ran.
        /// </summary>
        public static void Export(this PowerPoint.Slide slide, string filePath)
        {
            try
            {
                // Returning here skips the package cleanup below, which would otherwise try to
                // open a PNG as a presentation package.
                slide.Export(filePath, "png");
                return;
            }
            catch (Exception)
            {
                // Overwrites whatever is at filePath with the blank template bytes, which then
                // become the working presentation.
                File.WriteAllBytes(filePath, Properties.Resources.BlankPresentation);

                // The three flags open it as read-write, titled and without a window, so the user
                // never sees it.
                var pre = slide.Application.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                // Removes the template's first slide so the pasted slide ends up as the only one.
                pre.Slides[1].Delete();
                var sourcePresentation = (PowerPoint.Presentation)slide.Parent;

                // Copied before pasting so the new deck has the source's dimensions.
                pre.PageSetup.SlideWidth = sourcePresentation.PageSetup.SlideWidth;
                pre.PageSetup.SlideHeight = sourcePresentation.PageSetup.SlideHeight;

                // This goes through the system clipboard, so its previous contents are replaced.
                slide.Copy();
                var pasted = pre.Slides.Paste(-1);
                // Assigning the design and layout brings the source's master and layout into the
                // new deck along with the slide.
                pasted.Design = slide.Design;
                pasted.CustomLayout = slide.CustomLayout;

                // PowerPoint must save and close the file before the Open XML SDK below can open
                // the same path.
                pre.Save();
                pre.Close();
            }

            using (var existingPresentationDocument = PresentationDocument.Open(filePath, true))
            {
                var source = existingPresentationDocument.PresentationPart;

                if (source == null)
                {
                    return;
                }

                // Get the existing presentation.
                var presentation = source.Presentation;

                var slideMasterIdList = presentation.SlideMasterIdList;

                if (slideMasterIdList == null)
                {
                    return;
                }

                // ToList takes a snapshot so entries can be removed from the list while looping.
                foreach (var reference in slideMasterIdList.OfType<SlideMasterId>().ToList())
                {
                    var slideMasterPart = source.GetPartById(reference.RelationshipId!) as SlideMasterPart;

                    if (slideMasterPart != null)
                    {
                        var slideLayoutIdList = slideMasterPart.SlideMaster.SlideLayoutIdList;

                        if (slideLayoutIdList != null)
                        {
                            foreach (var subReference in slideLayoutIdList.OfType<SlideLayoutId>().ToList())
                            {
                                var layoutPart = slideMasterPart.GetPartById(subReference.RelationshipId!) as SlideLayoutPart;

                                // A layout is dropped only when no slide part in the package
                                // points to that same part object.
                                if (layoutPart != null && source.SlideParts.All(slidePart => slidePart.SlideLayoutPart != layoutPart))
                                {
                                    // The id entry and the part are removed together so the master
                                    // never lists a relationship that no longer exists.
                                    slideLayoutIdList.RemoveChild(subReference);
                                    slideMasterPart.DeletePart(layoutPart);
                                }
                            }

                            // A master is removed once none of its layouts remain, but only when
                            // it had a layout list to begin with.
                            if (!slideMasterPart.SlideLayoutParts.Any())
                            {
                                slideMasterIdList.RemoveChild(reference);
                                source.DeletePart(slideMasterPart);
                            }
                        }
                    }
                }

                // Each child of an embedded font holds the relationship id of one font data part;
                // every such part is deleted, then the list is cleared so nothing refers to the
                // deleted parts.
                var fonts = presentation.EmbeddedFontList;

                if (fonts != null)
                {
                    foreach (var embeddedFont in fonts.OfType<EmbeddedFont>())
                    {
                        foreach (var font in embeddedFont.Elements().OfType<EmbeddedFontDataIdType>())
                        {
                            source.DeletePart(font.Id!);
                        }
                    }

                    presentation.EmbeddedFontList = null;
                }

                existingPresentationDocument.Save();
                existingPresentationDocument.Close();
            }
        }

        /// <summary>
        /// Numbers in slideIds are 1-based slide positions, not SlideId values; for [2, 5] the
        /// output is folder/2.pptx and folder/5.pptx.
        /// </summary>
        public static void PublishSlides(this PowerPoint.Presentation parentPresentation, string folder, List<int> slideIds)
        {
            // A GUID in the name keeps concurrent or repeated calls from writing to the same temp
            // file.
            var destinationFile = Path.Combine(Path.GetTempPath(), string.Format("copy_{0}.pptx", Guid.NewGuid()));
            // SaveCopyAs lets the SDK read the current state without changing where the open
            // presentation is saved.
            parentPresentation.SaveCopyAs(destinationFile, PowerPoint.PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);

            using (var existingPresentationDocument = PresentationDocument.Open(destinationFile, false))
            {
                var source = existingPresentationDocument.PresentationPart;

                // Read once and copied into every output file.
                var slideSize = source.Presentation.GetFirstChild<SlideSize>();
                var notesSize = source.Presentation.GetFirstChild<NotesSize>();

                // Get the existing presentation.
                var presentation = source.Presentation;

                foreach (var s in slideIds)
                {
                    // Position s maps to child s - 1; a number past the end gives null rather than
                    // throwing here.
                    var requestedSlideId = presentation.SlideIdList.ChildElements.ElementAtOrDefault(s - 1) as SlideId;
                    var requestedSlidePart = requestedSlideId == null ? null : source.GetPartById(requestedSlideId.RelationshipId) as SlidePart;

                    var fileFull = Path.Combine(folder, string.Format("{0}.pptx", s));

                    using (var destinationDocument = PresentationDocument.Create(fileFull, PresentationDocumentType.Presentation))
                    {
                        var dp = destinationDocument.AddPresentationPart();

                        dp.Presentation = new Presentation();

                        #region 拷贝幻灯片中SlideMasterIdList、SlideSize、NotesSize，并输出

                        // Only the master that owns the requested slide's layout matches, so the
                        // master id list and both sizes are appended once.
                        foreach (var slideMasterPart in source.SlideMasterParts) // 取得这张幻灯片需要的Layouts
                            foreach (var slideLayoutPart in slideMasterPart.SlideLayoutParts.ToList())
                                if (requestedSlidePart?.SlideLayoutPart == slideLayoutPart)
                                {
                                    // New size elements are built instead of reusing the source
                                    // ones, which already belong to the source document.
                                    var slideMasterPartClone = new SlideSize();
                                    slideMasterPartClone.Cx = slideSize.Cx;
                                    slideMasterPartClone.Cy = slideSize.Cy;
                                    var originalCloneSlideSize = slideMasterPartClone;

                                    var clonedCloneNotesSlideSize = new NotesSize { Cx = notesSize.Cx, Cy = notesSize.Cy };
                                    var clonedNotesSlideSize = clonedCloneNotesSlideSize;

                                    var slideMasterReference = source.GetIdOfPart(slideMasterPart);
                                    // 2147483648 is 2^31, the lowest id the presentation format
                                    // allows for a slide master or layout. Only the master of the
                                    // requested slide's layout gets here, so the list is built once.
                                    var slideMasterId = new SlideMasterId { Id = 2147483648U, RelationshipId = slideMasterReference };
                                    var newMasterIds = new SlideMasterIdList(slideMasterId);

                                    dp.Presentation.Append(newMasterIds, originalCloneSlideSize, clonedNotesSlideSize);

                                    // The master is copied under the same relationship id it had
                                    // in the source, so the SlideMasterId built above still points
                                    // to it.
                                    var currentSlideMasterPart 
                                        = dp.AddPart<SlideMasterPart>(slideMasterPart, slideMasterReference);
                                    dp.AddPart(currentSlideMasterPart.ThemePart);
                                }

                        var cloneCloneSlide = dp.Presentation;

                        // Throws for any number outside 1 to the slide count, which stops the
                        // remaining numbers from being processed.
                        var index = s - 1;
                        if (index < 0 || index >= presentation.SlideIdList.Count())
                        {
                            throw new ArgumentOutOfRangeException(nameof(slideIds));
                        }

                        // Copies the slide and the parts it references into the new package.
                        var slidePart = dp.AddPart(requestedSlidePart);
                        // Notes are removed so the output carries only the slide itself.
                        var notesSlidePart = slidePart.GetPartsOfType<NotesSlidePart>().FirstOrDefault();
                        if (notesSlidePart != null)
                        {
                            slidePart.DeletePart(notesSlidePart);
                        }

                        var defaultTextStyle = presentation.DefaultTextStyle?.InnerXml;
                        if (defaultTextStyle != null)
                        {
                            // A new element is built from the source markup because the source
                            // element belongs to the source document.
                            cloneCloneSlide.DefaultTextStyle = new DefaultTextStyle { InnerXml = presentation.DefaultTextStyle.InnerXml };
                        }

                        // Returns the master part as it exists in the new package; its
                        // relationship id is used for the master id entry below.
                        var slideMasterPartOfSlide = dp.AddPart(slidePart.SlideLayoutPart.SlideMasterPart);

                        // The slide keeps its source Id value and gets only a new relationship id.
                        var clonedCloneSlideIdList = new SlideIdList(
                                                                     new SlideId
                                                                     { Id = requestedSlideId.Id, RelationshipId = dp.GetIdOfPart(slidePart) }
                                                                    );
                        var clonedSlideIdList = clonedCloneSlideIdList;

                        cloneCloneSlide.SlideIdList = clonedSlideIdList;

                        if (cloneCloneSlide.SlideMasterIdList != null)
                        {
                            // With the single master at 2147483648, sectionID starts there and the
                            // layouts become 2147483649, 2147483650 and so on, so no layout id
                            // repeats the master's.
                            var sectionID = GetMaxSlideMasterId(cloneCloneSlide.SlideMasterIdList);
                            var newSlideMasterId = new SlideMasterId
                            { Id = sectionID, RelationshipId = dp.GetIdOfPart(slideMasterPartOfSlide) };

                            // The list is replaced by one entry pointing to the master returned by
                            // the AddPart call above.
                            if (dp.Presentation.SlideMasterIdList != null)
                            {
                                dp.Presentation.SlideMasterIdList.RemoveAllChildren();
                                dp.Presentation.SlideMasterIdList.Append(newSlideMasterId);
                            }

                            // The counter carries over from one master to the next, so layout ids
                            // stay unique across all masters.
                            foreach (var masterPart in dp.SlideMasterParts)
                            {
                                foreach (var sourceSlideLayoutId in masterPart.SlideMaster.SlideLayoutIdList.OfType<SlideLayoutId>())
                                {
                                    ++sectionID;
                                    sourceSlideLayoutId.Id = sectionID;
                                }

                                masterPart.SlideMaster.Save();
                            }
                        }

                        // Collects the layouts actually used by slides in the new package, which
                        // here is the single copied slide.
                        var layoutParts = dp.SlideParts.Select(it => it.SlideLayoutPart).ToList();

                        foreach (var sub in dp.SlideMasterParts)
                        {
                            var layouts = sub.SlideMaster.SlideLayoutIdList.Elements<SlideLayoutId>().ToList();

                            // The relationship id is looked up before DeletePart, because deleting
                            // the part removes that relationship.
                            foreach (var layoutPart in sub.SlideLayoutParts.ToList())
                                if (!layoutParts.Any(usl => usl == layoutPart))
                                {
                                    var sid = layouts.FirstOrDefault(layoutId => layoutId.RelationshipId == sub.GetIdOfPart(layoutPart));
                                    sid?.Remove();
                                    sub.DeletePart(layoutPart);
                                }
                        }
                        #endregion

                        // Writes the presentation XML before the package is closed.
                        dp.Presentation.Save();

                        destinationDocument.Close();
                    }
                }

                existingPresentationDocument.Close();
            }

            // The temp copy is removed only after every output file has been written without an
            // exception.
            File.Delete(destinationFile);
        }

        /// <summary>
        /// Returns the largest Id among the master entries, or 0 when the list has none.
        /// </summary>
        internal static uint GetMaxSlideMasterId(SlideMasterIdList slideMasterIdList)
        {
            uint max = 0;

            foreach (var slideMasterId in slideMasterIdList.OfType<SlideMasterId>())
            {
                if (slideMasterId.Id.Value > max)
                {
                    max = slideMasterId.Id.Value;
                }
            }

            return max;
        }
    }
}
