/*
 * Inserts downloaded diagram content into the active PowerPoint presentation, either onto the
 * first selected slide or onto a new title-only slide added after it. Both commands lead into
 * InsertItem, which runs inside a progress dialog, opens an undo entry, downloads the item's
 * default file and hands the file to InsertItemToSlide. That method decompresses the file into
 * group-shape XML and reads its offset and extents. It then inserts the group, scales and places
 * it relative to the current slide size, renames its children, tags the slide and copies the
 * shape. A failed insertion deletes the downloaded file and rethrows, and usage is reported only
 * after success.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MahApps.Metro.Controls.Dialogs;
using GalaSoft.MvvmLight.Command;
using Microsoft.Office.Interop.PowerPoint;

using DocumentFormat.OpenXml.Drawing;
using garriTra.Client.Web.Session;
using garriTra.Controls.Models;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Models.Content;
using garriTra.Helpers.TextHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Plugins.DiagramLibrary.Views;
using garriTra.Helpers.ClipboardHelper;
using Controls = garriTra.Controls;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DiagramLibrary.ViewModels.DiagramLibrary
{
    public class DiagramLibraryViewModel : garriTra.Controls.Models.LibraryViewModel
    {
        //command
        private RelayCommand<ItemModel> _insertToCurrentCommand;
        private RelayCommand<ItemModel> _insertToNewSlideCommand;

        /// <summary>
        /// Chains to the main constructor with no dialog coordinator, so the base receives null.
        /// </summary>
        public DiagramLibraryViewModel()
            : this(null)
        {
        }

        public DiagramLibraryViewModel(IDialogCoordinator dialogCoordinator = null)
            : base(dialogCoordinator)
        {
            // Key under which each inserted item's UniqueId is stored in the target slide's tags.
            this._tagKey = string.Format("{0}.Diagram", "lorneRix");
            
            this.Header = garriTra.Plugins.DiagramLibrary.Properties.Resources.DiagramLibrary;
            this.ContentType = typeof(DiagramLibraryView);
            this.ResourceType = garriTra.Models.Content.ContentType.Diagram;
            this.UniformLayout = new UniformLayoutModel(2, 5, 186, 104);
        }

        #region command

        /// <summary>
        /// Created on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public RelayCommand<ItemModel> InsertToCurrentCommand
        {
            get
            {
                return _insertToCurrentCommand
                    ?? (_insertToCurrentCommand = new RelayCommand<ItemModel>(this.ExecuteInsertToCurrentCommand));
            }
        }

        public RelayCommand<ItemModel> InsertToNewSlideCommand
        {
            get
            {
                return _insertToNewSlideCommand
                    ?? (_insertToNewSlideCommand = new RelayCommand<ItemModel>(this.ExecuteInsertToNewSlideCommand));
            }
        }
        #endregion

        #region Methodes
        /// <summary>
        /// The two command handlers differ only in the autoNewSlide flag they pass to InsertItem.
        /// </summary>
        async private void ExecuteInsertToCurrentCommand(ItemModel item)
        {
            await this.InsertItem(item, false);
        }

        async private void ExecuteInsertToNewSlideCommand(ItemModel item)
        {
            await this.InsertItem(item, true);
        }

        /// <summary>
        /// The whole insertion runs as the progress dialog's callback, passed together with an
        /// error text naming the item's UniqueId.
        /// </summary>
        async private Task InsertItem(ItemModel item, bool autoNewSlide = true)
        {
            var token = default(CancellationToken);
            await this.DialogCoordinator.ShowSimpleProgressAsync(this,
                Controls.Properties.Resources.Downloading,
                Controls.Properties.Resources.PleaseBePatient,
                async controller =>
                {
                    // A null slide range stops the insertion with a localized error before any
                    // undo entry, new slide or download happens.
                    List<Slide> slides = this.ActiveWindow.Selection.GetSelectedSlideRange()
                      ?.Cast<Slide>().ToList();
                    if (slides == null)
                    {
                        throw new Exception(Controls.Properties.Resources.Library_SlideRangeError);
                    }

                    // Opened before any slide is added, so the new slide and the inserted group
                    // fall into one undo step.
                    this.Application.NewUndoEntry();

                    var slide = slides.First();

                    //add slide
                    if (autoNewSlide)
                    {
                        var slideIndex = slide.SlideIndex;
                        // Added at index + 1, directly after the first selected slide, and
                        // selected so that it becomes the target.
                        var newslide = this.ActivePresentation.Slides.Add(slideIndex + 1, PpSlideLayout.ppLayoutTitleOnly);
                        newslide.Select();

                        slide = newslide;
                    }

                    //get file
                    var defaultFile = item.DefaultFile;
                    var id = item.Id;
                   
                    var filePath = await Session.Instance.DownloadContent(id, defaultFile, token);

                    try
                    {
                        InsertItemToSlide(slide, item, filePath);
                    }
                    catch (Exception)
                    {
                        // The downloaded file is removed before the exception is passed on, and
                        // usage is then not reported.
                        FileHelper.DeleteFile(filePath);
                        throw;
                    }

                    //增加使用统计
                    var architecture = autoNewSlide ? "InsertToNew" : "InsertToCurrent";
                    // The action name tells the two commands apart in the usage report.
                    Session.Instance.ReportUsage("garriTra.Plugins.DiagramLibrary", architecture, id);
                },
                string.Format("insert diagram error with id: {0}", item.UniqueId),
                token
            );
        }

        private void InsertItemToSlide(Slide slide, ItemModel item, string filePath)
        {
            // The file holds compressed text; once decompressed it is the XML of one group shape,
            // parsed here only to read its transform.
            string xml = File.ReadAllText(filePath).DecompressString();
            var groupShape = new GroupShape(xml);
            TransformGroup transformGroup = groupShape.VisualGroupShapeProperties.TransformGroup;
            DocumentFormat.OpenXml.Drawing.Offset offset = transformGroup.Offset;
            DocumentFormat.OpenXml.Drawing.Extents extends = transformGroup.Extents;
            long x = offset.X.Value;
            long y = offset.Y.Value;
            long cx = extends.Cx.Value;
            long cy = extends.Cy.Value;

            // Offset and extents become fractions of fixed constants, e.g. x = 1219200 gives pctX
            // = 0.1 and cx = 6096000 gives pctWidth = 0.5, so pctRight = 0.4.
            double pctX = x / 12192000d;
            double pctY = y / 6858000d;
            double pctWidth = cx / 12192000d;
            double pctHeight = cy / 6858000d;
            double pctRight = 1 - pctX - pctWidth;
            double pctBottom = 1 - pctY - pctHeight;

            // Item 1 is the first shape of the returned collection, because Office collections are
            // 1-based.
            Shape shape = ShapeXmlHelper.InsertGroupShape(slide, xml)[1];
            shape.Name = item.UniqueId;
            slide.Tags.Add(this._tagKey, item.UniqueId);

            // With the aspect ratio locked, setting one side below rescales the other
            // proportionally.
            shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
            float slideWidth = this.ActivePresentation.PageSetup.SlideWidth;
            float slideHeight = this.ActivePresentation.PageSetup.SlideHeight;
            double paddingSlideLeft = slideWidth * pctX;
            double paddingSlideTop = slideHeight * pctY;
            double paddingSlideWidth = slideWidth * pctWidth;
            double paddingSlideHeight = slideHeight * pctHeight;

            // Slides wider than 16:9 get the height fraction, the rest get the width fraction. The
            // other side follows from the locked ratio and may be smaller than its box.
            if (slideWidth / slideHeight > 16.0 / 9.0)
            {
                shape.Height = (float)paddingSlideHeight;
            }
            else
            {
                shape.Width = (float)paddingSlideWidth;
            }

            // Picks the nearer horizontal slide edge when a margin is below 0.02, otherwise
            // centers.
            double paddingSlideMin = (new[] { 
                pctX, 
                pctRight,  
                0.02 })
                .Min();
            // 0.02 is tested first, then pctX. E.g. pctX 0.01 and pctRight 0.5 give 0 (left), 0.3
            // and 0.3 give 0.5 (center), and 0.5 and 0.01 give 1 (right).
            double alignTypeHorizon = paddingSlideMin.Equals(0.02) ? 0.5 :
                paddingSlideMin.Equals(pctX) ? 0 : 1;

            double paddingSlideMin2 = (new[] { 
                pctY, 
                pctBottom,  
                0.02 })
                .Min();
            double alignTypeVertical = paddingSlideMin2.Equals(0.02) ? 0.5 :
                paddingSlideMin2.Equals(pctY) ? 0 : 1;

            // Spare box space is scaled by the factor: 0 keeps the shape at the box's left or top,
            // 1 pushes it to the right or bottom, and 0.5 centers it.
            shape.Left = (float)(paddingSlideLeft + (paddingSlideWidth - shape.Width) * alignTypeHorizon);
            shape.Top = (float)(paddingSlideTop + (paddingSlideHeight - shape.Height) * alignTypeVertical);

            // Each child keeps its name behind a generated prefix.
            foreach (Shape s in shape.GroupItems.Cast<Shape>())
            {
                //add prefix
                s.Name = string.Format(
                    "{0}-{1}",
                    FakeStringHelper.GetRandomFakeString("lorneRix"),
                    s.Name
                    );
            }

            // Puts the positioned group on the clipboard as the last step.
            shape.Copy();
        }

        #endregion
    }
}
