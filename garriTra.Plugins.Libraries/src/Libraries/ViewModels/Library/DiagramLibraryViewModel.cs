/*
 * Inserts a library diagram, downloaded as a presentation file, into the open PowerPoint deck and
 * rescales it to the deck's slide size. Both click commands go through one private method: a left
 * click places the diagram on a new slide after the current one, and a right click pastes its
 * shapes onto the current slide. That method opens the downloaded file without a window and copies
 * either its first slide or that slide's shapes. PositionTransform then maps the shapes' combined
 * bounds from the source slide size to the destination slide size before the slide is tagged with
 * the content id.
 */
#region

using System;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Logging;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

#endregion

namespace garriTra.Plugins.Libraries.ViewModels.Library
{
	#region

	using PowerPoint = Microsoft.Office.Interop.PowerPoint;

	#endregion

	public class DiagramLibraryViewModel : CommonClickAlternativeLibraryViewModel
	{
		#region Constructors

		public DiagramLibraryViewModel ( ) : base ( ContentKind.Diagram )
		{
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Maps a rectangle from a slide of fromSize onto one of toSize, scaling it uniformly by
		/// the smaller of the two axis ratios so its proportions are kept. Each axis is anchored
		/// separately to whichever edge lies within 2% of the rectangle. If neither edge is that
		/// close, the rectangle is centred in its proportional slot.
		/// </summary>
		private static Rect PositionTransform ( Size fromSize , Rect oldPosition , Size toSize )
		{
			var oldWidth  = fromSize.Width;
			var oldHeight = fromSize.Height;

			var relativeLeft   = oldPosition.Left / oldWidth;
			var relativeTop    = oldPosition.Top / oldHeight;
			var relativeWidth  = oldPosition.Width / oldWidth;
			var relativeHeight = oldPosition.Height / oldHeight;

			var relativeRemainingLeft = 1.0 - relativeLeft - relativeWidth;
			var relativeRemainingTop  = 1.0 - relativeTop - relativeHeight;

			// The mode is 0.5 when both margins are at least 2%, 0 when the left margin is the
			// smallest, and 1 when the right margin is. When the left margin is exactly 0.02, the
			// 0.02 test runs first and the mode is 0.5.
			var transformType =
				new[] {relativeLeft, relativeRemainingLeft, 0.02}.Min ( ) ;
			var widthTransformMode =
				transformType.Equals ( 0.02 ) ? 0.5 : transformType.Equals ( relativeLeft ) ? 0 : 1 ;
			
			transformType =
				new[] {relativeTop, relativeRemainingTop, 0.02}.Min ( ) ;
			
			var heightTransformMode =
				transformType.Equals ( 0.02 ) ? 0.5 : transformType.Equals ( relativeTop ) ? 0 : 1 ;

			var toWidth  = toSize.Width;
			var toHeight = toSize.Height;

			// As an example, mapping from 960x540 to 720x540 gives a target aspect of 1.33, which
			// is below 1.78, so redo = 720/960 = 0.75. A 100x100 box at left 860 has a right
			// margin of 0, so its mode is 1. It becomes 75 wide with newLeft = 645 + (75 - 75) * 1
			// = 645, keeping it flush with the right edge.
			var redo      = toWidth / toHeight > oldWidth / oldHeight ? toHeight / oldHeight : toWidth / oldWidth;
			var newWidth  = oldPosition.Width * redo;
			var newHeight = oldPosition.Height * redo;
			var newLeft   = toWidth * relativeLeft + (toWidth * relativeWidth - newWidth) * widthTransformMode;
			var newTop    = toHeight * relativeTop + (toHeight * relativeHeight - newHeight) * heightTransformMode;

			return new Rect ( newLeft , newTop , newWidth , newHeight ) ;
		}

		#endregion

		#region Methods

		protected override async Task ExecuteLeftClickCommand ( IContent content , string fileKey ) =>
			await ExecuteLeftClickCommand ( content , fileKey , true ) ;

		/// <summary>
		/// A right click reuses the same insertion with autoNewSlide false, so the shapes land on
		/// the current slide.
		/// </summary>
		protected override async Task ExecuteRightClickCommand ( IContent content , string fileKey ) =>
			await ExecuteLeftClickCommand ( content , fileKey , false ) ;

		private async Task ExecuteLeftClickCommand ( IContent content , string fileKey , bool autoNewSlide = true )
		{
			var contentId         = content.Id ;
			var cancellationToken = CancellationTokenSource.Token ;

			await MetroMvxViewModelHelper.Try ( this ,
			            async controller =>
			            {
				            var slide = SlideHelper.GetViewSlide ( ActiveWindow ) ;
				            
				            // The view can hold something other than a Slide, and the insertion
				            // needs a real slide to anchor to.
				            if ( ! ( slide is Slide activeSlide ) )
					            throw new Exception ( Theme.Extensions.Properties.Resources.SlideRangeError ) ;

				            if ( string.IsNullOrEmpty ( fileKey ) )
					            fileKey = content.Files.FirstOrDefault ( pair => pair.Key == "default" ).Value ;

				            var localPath =
					            await Client.DownloadContent ( content , fileKey , cancellationToken ) ;

				            if ( string.IsNullOrWhiteSpace ( localPath ) ) return ;

				            Presentation insertSlide = null ;

				            try
				            {
					            // Opens an undo entry so the inserted diagram can be undone as one
					            // step.
					            Application.NewUndoEntry ( );
					            
					            var parent = activeSlide.ParentOf < Presentation > ( ) ;
					            var index = activeSlide.SlideIndex ;

					            insertSlide = Application.Presentations.Open ( localPath ,
					                                                           Microsoft.Office.Core.MsoTriState.msoFalse ,
					                                                           Microsoft.Office.Core.MsoTriState.msoFalse ,
					                                                           Microsoft.Office.Core.MsoTriState.msoFalse ) ;

					            // This return leaves the lambda before TrackDownload, and the
					            // downloaded file is kept. The finally block still closes the
					            // opened presentation.
					            if ( insertSlide.Slides.Count < 1 )
						            return ;

					            var shapeSlide = insertSlide.Slides.OfType < Slide > ( ).First ( ) ;

					            var insertSize = insertSlide.GetSlideSize ( ) ;
					            var originalShapeRange = shapeSlide.Shapes.Range ( ) ;
					            var originalRect = originalShapeRange.GetRect ( ) ;

					            PowerPoint.ShapeRange currentActiveShapeRange ;

					            Size currentActiveSlideSize ;
					            Rect restoreCurrentActiveRect ;

					            // A non-blank source layout is copied as a whole slide, keeping
					            // its layout, and only when a new slide is wanted. Otherwise only
					            // its shapes are copied.
					            if ( shapeSlide.Layout != PpSlideLayout.ppLayoutBlank &&
					                 autoNewSlide )
					            {
						            try
						            {
							            ClipboardSlideHelper.TryCopy ( shapeSlide ) ;
							            activeSlide = parent.Slides.Paste ( -1 )
							                                .OfType < Slide > ( )
							                                .First ( ) ;
							            // Moves the pasted slide to directly after the slide that
							            // was active.
							            activeSlide.MoveTo ( index + 1 ) ;
						            }
						            catch ( Exception exception )
						            {
							            Mvx.IoCProvider.Resolve < IMvxLog > ( )
							               .Error ( exception , "fail to insert presentation" ) ;
							            // Fallback: inserts slide 1 of the downloaded file after
							            // position index, which places it at index + 1.
							            parent.Slides
							                  .InsertFromFile ( localPath ,
							                                    index ,
							                                    1 ,
							                                    1 ) ;
							            activeSlide = parent.Slides[ index + 1 ] ;
							            SlideHelper.TrySelect ( activeSlide ) ;
						            }

						            currentActiveShapeRange = activeSlide.Shapes.Range ( ) ;
					            }
					            else
					            {
						            ClipboardShapeHelper.TryCopy ( originalShapeRange ) ;
						            
						            if ( autoNewSlide )
						            {
							            // The new slide is title-only and sits right after the
							            // original. The copied shapes are pasted onto it.
							            activeSlide = parent.Slides.Add ( index + 1 ,
							                                              PpSlideLayout.ppLayoutTitleOnly ) ;
						            }

						            currentActiveShapeRange =
							            ClipboardShapeHelper.TryPaste ( activeSlide.InvokeGetProperty < Shapes > ( "Shapes" , true ) ) ;
					            }

					            // The shapes' combined bounds from the source slide are mapped
					            // into the destination deck's slide size and applied to the
					            // inserted shapes.
					            currentActiveSlideSize = parent.GetSlideSize ( ) ;
					            restoreCurrentActiveRect = PositionTransform ( insertSize ,
					                                                           originalRect ,
					                                                           currentActiveSlideSize ) ;

					            currentActiveShapeRange.RestoreRect ( restoreCurrentActiveRect ) ;
					            activeSlide.SetSlideTag ( slideTagName , content.Id ) ;
				            }
				            catch ( Exception )
				            {
					            // On any failure the downloaded file is deleted before the
					            // exception is rethrown.
					            FileHelper.DeleteFile ( localPath ) ;
					            throw ;
				            }
				            finally
				            {
					            // insertSlide is still null here when Open failed.
					            PresentationHelper.TryClose ( insertSlide ) ;
				            }

				            // Records the download only after a completed insertion.
				            TrackDownload ( contentId ) ;
			            } ,
			            $"fail to insert diagram with id: {content.Id}" ) ;
		}

		#endregion

		/// <summary>
		/// Tag key used to mark the receiving slide with the inserted content's id.
		/// </summary>
		private readonly string slideTagName = "lorneRix.Diagram" ;
	}
}
