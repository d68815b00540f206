/*
 * Drives a dialog that strips unneeded parts from the active PowerPoint presentation and can also
 * recompress its embedded images. Every CompressPresentationBase subclass in this assembly becomes
 * one selectable kind. The layout kind handles custom layouts that no slide uses. The other kinds
 * count and clean designs, slides and shapes through Count and TryClean. Apply cleans the open
 * presentation in place. Save As writes a copy, cleans that copy through PowerPoint, then rewrites
 * its images with the Open XML SDK and reports how much smaller the file became. The selected
 * kinds and the user settings are loaded from a JSON setting at initialization and saved again
 * after each run.
 */
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.CompressPresentation.Models;
using garriTra.Plugins.CompressPresentation.Properties;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Plugins.CompressPresentation.Helpers;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Mvx.Presenters;
using Blip = DocumentFormat.OpenXml.Drawing.Blip;
using DialogResult = System.Windows.Forms.DialogResult;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using OfficeVersion = garriTra.Helpers.ApplicationHelper.Version;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using SlideId = DocumentFormat.OpenXml.Presentation.SlideId;
using SlideLayoutId = DocumentFormat.OpenXml.Presentation.SlideLayoutId;
using SlideMasterId = DocumentFormat.OpenXml.Presentation.SlideMasterId;
using Window = System.Windows.Window;

namespace garriTra.Plugins.CompressPresentation.ViewModels
{
    public class CompressPresentationViewModel : MetroFuncDialogModel
    {
		#region Fields

		/// <summary>
		/// Passed to CompressImage as its gifColorsValue argument.
		/// </summary>
		private readonly int toleranceSize = 128;
		private MvxAsyncCommand _applyCommand = null;
		private object _compressResultArgs;
		private string _compressResultKey;
		private bool _isCompressed = false;
		private bool _isEditorVisible = false;
		private IMvxCommand _restartCommand;
		private IMvxCommand _saveAsCommand;
		private List<Slide> _slides;
		private UserSettings _userSettings;
		private Window _window;
		/// <summary>
		/// Filled once in the constructor and never replaced, so the handlers attached in
		/// InitializeViewModel and detached in FinalizeViewModel always refer to the same
		/// instances.
		/// </summary>
		private readonly ObservableCollection<CompressPresentationBase> _compressPresentationWays;
        #endregion

        #region Constructors

        public CompressPresentationViewModel() {
			Title = "CompressPresentation";

            var application = Application;
            // With no Application the version falls back to 12, so every kind declaring 12 or
            // higher is filtered out below.
            var version = (OfficeVersion)(application == null ? 12 : (int)application.GetVersion());

            // Each subclass is built through the MvvmCross IoC container so its constructor
            // dependencies are resolved. A kind is kept only when the running version is strictly
            // greater than its Version: running 16 keeps kinds declaring 12 or 15 but drops one
            // declaring 16.
            var objs = GetType().Assembly.GetTypes()
                .Where(u => u.IsSubclassOf(typeof(CompressPresentationBase)))
                .Select(t => Mvx.IoCProvider.IoCConstruct(t))
                .OfType<CompressPresentationBase>()
                .Where(instance => (int)version > (int)instance.Version).ToList();

            _compressPresentationWays = new ObservableCollection<CompressPresentationBase>(objs);

		}
        #endregion

        #region Properties

        public List<Slide> Slides
		{
			get => _slides;
			set => SetProperty(ref _slides, value);
		}
		
		public ObservableCollection<CompressPresentationBase> CompressPresentationWays
		{
			get => _compressPresentationWays;
		}
		
		public UserSettings UserSettings
		{
			get => _userSettings;
			set => SetProperty(ref _userSettings, value);
		}

		/// <summary>
		/// 编辑框是否可见
		/// </summary>
		public bool IsEditorVisible
		{
			get => _isEditorVisible;
			set => SetProperty(ref _isEditorVisible, value);
		}

		public bool IsCompressed
		{
			get => _isCompressed;
			set => SetProperty(ref _isCompressed, value);
		}

		/// <summary>
		/// Set by SaveAsAsync together with CompressResultArgs, which then holds the saved fraction
		/// as a double.
		/// </summary>
		public string CompressResultKey
		{
			get => _compressResultKey;
			set => SetProperty(ref _compressResultKey, value);
		}

        /// <summary>
        /// 压缩参数
        /// </summary>
        public object CompressResultArgs
		{
			get => _compressResultArgs;
			set => SetProperty(ref _compressResultArgs, value);
		}

		/// <summary>
		/// Each command is created on first access and cached, so the view and the
		/// RaiseCanExecuteChanged calls act on the same instance.
		/// </summary>
		public IMvxCommand ApplyCommand => _applyCommand ?? (_applyCommand = new MvxAsyncCommand(ApplyCommandExecute, ApplyCommandCanExecute));
		public IMvxCommand SaveAsCommand => _saveAsCommand ?? (_saveAsCommand = new MvxCommand(SaveAsCommandExecute, SaveAsCommandCanExecute));
		public IMvxCommand RestartCommand => _restartCommand ?? (_restartCommand = new MvxCommand(RestartCommandExecute));

		#endregion

        #region Public Methods

		public override async Task InitializeViewModel()
		{
            await base.InitializeViewModel();

			// Kind handlers are attached first. UserSettings is only assigned inside
			// LoadCompressWays, so its handler must be attached after that call.
			foreach (var way in _compressPresentationWays)
			{
				way.PropertyChanged += CompressPresentationWays_PropertyChanged;
			}

			LoadCompressWays();

			if (UserSettings != null)
			{
				UserSettings.PropertyChanged += UserSettings_PropertyChanged;
			}

			// An empty or read-only presentation stops here, with no window hook and no initial
			// count. A null ActivePresentation makes both comparisons false, so execution
			// continues.
			if (ActivePresentation?.Slides.Count == 0 || ActivePresentation?.ReadOnly == MsoTriState.msoTrue)
			{
				return;
			}

			_window = Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>().GetHWndWindow(this)?.View;

			if (_window != null)
			{
				_window.Deactivated += OnWindowDeactivate;
			}

			await this.Try(OnInitializeBusyIndicator, "Initialize");
		}

		/// <summary>
		/// Detaches exactly what InitializeViewModel attached, so the kinds, the settings and the
		/// window no longer hold references to this view model through their events.
		/// </summary>
		public override async Task FinalizeViewModel()
		{
			foreach (var way in _compressPresentationWays)
			{
				way.PropertyChanged -= CompressPresentationWays_PropertyChanged;
			}

			if (UserSettings != null)
			{
				UserSettings.PropertyChanged -= UserSettings_PropertyChanged;
			}

			if (_window != null)
			{
				_window.Deactivated -= OnWindowDeactivate;
			}

            await base.FinalizeViewModel();
		}
        #endregion

        #region Command Methods

        /// <summary>
        /// Only the ActivePresentation notification triggers a visibility update; every
        /// notification is still forwarded to the base.
        /// </summary>
        public override Task RaisePropertyChanged(string whichProperty = "")
		{
			if (whichProperty == "ActivePresentation")
			{
				UpdateEditorVisibility();
			}

          return  base.RaisePropertyChanged(whichProperty);
		}

		#endregion

		#region Private Methods
		private void CompressPresentationWays_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A kind reports a change of its selection as a change of CountString.
			if (e.PropertyName == "CountString")
			{
				ApplyCommand.RaiseCanExecuteChanged();
				SaveAsCommand.RaiseCanExecuteChanged();
			}

		}

		private void UserSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Toggling image compression changes which command is enabled, so both re-query
			// CanExecute.
			if (e.PropertyName == "IsCompressImage")
			{
				SaveAsCommand.RaiseCanExecuteChanged();
				ApplyCommand.RaiseCanExecuteChanged();
			}
		}
        
        #endregion

        #region Command Methods

        /// <summary>
        /// Runs whenever the dialog window loses activation, so counts and visibility follow edits
        /// made in PowerPoint meanwhile.
        /// </summary>
        private async void OnWindowDeactivate(object sender, EventArgs e)
        {
	        await this.Try(OnWindowDeactivateBusyIndicator, "WindowDeactivate");
        }

		private void UpdateEditorVisibility()
		{
			// The null check comes first so that Slides is not read on a missing presentation.
			IsEditorVisible = ActivePresentation != null
				&& ActivePresentation.Slides.Count > 0
				&& ActivePresentation?.ReadOnly != MsoTriState.msoTrue;
		}

		/// <summary>
		/// Opens a second, windowless, writable instance of the active file by FullName and counts
		/// on it. Any exception is swallowed, leaving counts as far as they got, and the instance
		/// is closed in finally.
		/// </summary>
		private void CalculateSlidesCount()
		{
			Presentation p = null;
			try
			{
				var file = ActivePresentation?.FullName;
				p = this.Application?.Presentations.Open(file, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);

                if (p == null)
					return;

				foreach (var w in _compressPresentationWays)
				{
					// Every count is reset before recounting, because the loops below only add to
					// TotalCount.
					w.TotalCount = 0;

					// The layout kind counts custom layouts of all masters that no slide uses. For
					// example, 5 layouts across the designs with slides using 2 distinct ones
					// gives 3.
					if (w is CompressPresentationLayout)
					{
                        var containsLayouts = p.Slides.OfType<Slide>()
								.Select(t => t.CustomLayout).Distinct().ToList();

					    var usedLayout = p.Designs.OfType<Design>()
                            .SelectMany(d => d.SlideMaster.CustomLayouts.OfType<CustomLayout>())
                            .ToList();

						w.TotalCount = usedLayout.Except(containsLayouts).Count();
                    }
				}

				var slides = p.Slides.OfType<Slide>();

				// Every other kind accumulates Count over each design, then each slide, then each
				// shape on that slide.
				foreach (var design in p.Designs.OfType<Design>())
				{
					foreach (var w in _compressPresentationWays)
					{
						if (!(w is CompressPresentationLayout))
						{
							w.TotalCount = w.TotalCount + w.Count(design);
						}
					}
				}

				foreach (var slide in slides)
				{
					foreach (var w in _compressPresentationWays)
					{
						if (!(w is CompressPresentationLayout))
						{
							w.TotalCount = w.TotalCount + w.Count(slide);
						}
					}

					foreach (Shape shape in slide.Shapes)
					{
						foreach (var w in _compressPresentationWays)
						{
							if (!(w is CompressPresentationLayout))
							{
								w.TotalCount = w.TotalCount + w.Count(shape);
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				p?.Close();
			}
		}

        private async Task ApplyCommandExecute()
        {
            await this.Try(ApplyAsync, "Apply");
        }

        /// <summary>
        /// Cleans the open presentation itself and compresses no images; this command is only
        /// enabled while IsCompressImage is false.
        /// </summary>
        private async Task ApplyAsync()
        {
	        var presentation = ActivePresentation;

	        if (presentation == null)
		        return;

	        await CalculateSlidesCountAsync(presentation);

	        // The selection is saved first, then counts are recomputed so the totals reflect what
	        // remains after cleaning.
	        SaveCompressWays();
	        CalculateSlidesCount();
        }

		/// <summary>
		/// Requires at least one selected kind and image compression switched off; a null
		/// UserSettings gives false.
		/// </summary>
		private bool ApplyCommandCanExecute()
		{
            if (_compressPresentationWays.Any(t => t.IsSelected))
			{
				return UserSettings?.IsCompressImage == false;
			}

			return false;
		}

		private async void SaveAsCommandExecute()
		{
			await this.Try(SaveAsAsync, "SaveAs");
		}

		private async Task SaveAsAsync()
		{
			var presentation = ActivePresentation;

			if (presentation == null)
				return;

			var fileName = presentation.Name;
			var extension = Path.GetExtension(presentation.FullName);

			// Path.GetExtension includes the dot, so the filter is built from a value such as
			// ".pptx".
			var filter = string.Format(Resources.SaveAsFilter, extension);

			var sfd = new SaveFileDialog
			{
				Title = Resources.SaveAsTitle,
				FilterIndex = 1,
				FileName = fileName,
				Filter = filter,
			};

			if (sfd.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(sfd.FileName))
				return;

			var compressFile = sfd.FileName;

			// The copy is always written as an Open XML presentation, and its size is taken before
			// any cleaning so the ratio covers both stages.
			presentation.SaveCopyAs(compressFile, PpSaveAsFileType.ppSaveAsOpenXMLPresentation);

			var sizeOld = new FileInfo(compressFile).Length;

			// PowerPoint cleaning must finish and close the copy before the Open XML SDK edits the
			// package.
			await CleanFileAsync(compressFile);

			await CompressFileAsync(compressFile);

			SaveCompressWays();

			// Waits until the file is released before measuring, so the final length reflects the
			// written data.
			FileReleaseHelper.WaitForFileRelease(compressFile);

			var sizeNew = new FileInfo(compressFile).Length;

			// Fraction saved: 10 MB shrinking to 4 MB gives (10 - 4) / 10 = 0.6. A file that grew
			// gives a negative value.
			var ratio = (sizeOld - sizeNew) / (double) sizeOld;

			CompressResultArgs = ratio;

			CompressResultKey = "CompressPresentation_Result";

			IsCompressed = true;
		}

		/// <summary>
		/// With any kind selected, Save As is always enabled. With none selected, it is enabled
		/// only when image compression is on. For example, no kinds and IsCompressImage false gives
		/// false.
		/// </summary>
		private bool SaveAsCommandCanExecute()
		{
			if (!_compressPresentationWays.Any(t => t.IsSelected))
			{
				return UserSettings?.IsCompressImage == true;
			}

			return true;
		}

		private void RestartCommandExecute()
		{
			// Only IsCompressed is cleared; the last result key and arguments stay set.
			this.IsCompressed = false;
		}
        #endregion

		#region 私有方法
        /// <summary>
        /// Each kind is selected exactly when its Kind appears in the saved list, and UserSettings
        /// is replaced with the stored instance.
        /// </summary>
        private void LoadCompressWays()
        {
            var uiSettings = Properties.Settings.Default.GetJsonSetting<UiSettings>(nameof(Properties.Settings.CompressPresentation), false, null);
            UserSettings = uiSettings.UserSettings;

            var checkables = uiSettings.CompressPresentationSettings.Kinds;

            foreach (var way in _compressPresentationWays)
            {
	            way.IsSelected = checkables.Contains(way.Kind);
            }
        }

		/// <summary>
		/// 保存压缩选项
		/// </summary>
		private void SaveCompressWays()
		{

			// Stores the current UserSettings together with the Kind of every selected way, in
			// collection order.
			var kinds = _compressPresentationWays.Where(t => t.IsSelected).Select(t => t.Kind).ToList();

			var uiSettings = new UiSettings(UserSettings, new CompressPresentationSettings(kinds));

			Properties.Settings.Default.SetJsonSetting(nameof(Properties.Settings.CompressPresentation), uiSettings, false);
		}

        /// <summary>
        /// Opens the saved copy without a window and runs the cleanup on it. Save and Close are
        /// attempted even if cleanup threw, and errors from those two calls are logged rather than
        /// rethrown.
        /// </summary>
        private async Task CleanFileAsync(string filePath)
        {
	        Presentation presentation = null;
	        try
	        {
		        presentation = Application?.Presentations.Open(filePath, MsoTriState.msoFalse,
			        MsoTriState.msoFalse, MsoTriState.msoFalse);

		        if (presentation == null)
			        return;

		        await CalculateSlidesCountAsync(presentation);
	        }
	        finally
	        {
		        try
		        {
			        presentation?.Save();
			        presentation?.Close();
		        }
		        catch (Exception ex)
		        {
			        Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, nameof(CompressPresentationViewModel));
		        }
	        }
        }

        /// <summary>
        /// Nothing happens without settings or with image compression off; otherwise the quality
        /// comes from the settings.
        /// </summary>
        private async Task CompressFileAsync(string fileName)
        {
	        if (_userSettings == null)
		        return;

	        var quality = _userSettings.ImageQuality;

	        if (!_userSettings.IsCompressImage)
		        return;

	        await CompressImage(fileName, quality, GifOptimizationLevel.O1, toleranceSize);
        }

        /// <summary>
        /// Removes content under a cancelable busy indicator rather than counting it. Unused custom
        /// layouts go first, then each selected non-layout kind cleans every design from last to
        /// first, then shapes and slides.
        /// </summary>
        private async Task CalculateSlidesCountAsync(Presentation presentation)
        {
	        var dialogSettings = new MetroDialogSettings
	        {
	        };

	        var controller = await this.ShowBusyIndicatorAsyncEx("", "", false, dialogSettings);

            try
            {
	            controller.SetTitle("Cleaning presentation");
	            controller.SetMessage("Please wait...");
	            controller.SetCancelable(true);

                var designs = presentation.Designs.OfType<Design>().ToList();
                var slideComponents = _compressPresentationWays
	                .Where(t => t.IsSelected)
	                .ToList();

                // Returning here is still inside try, so the finally block closes the indicator.
                if (designs.Count == 0 || slideComponents.Count == 0) return;
                foreach (var slideComponent in slideComponents)
                {
	                if (slideComponent is CompressPresentationLayout)
	                {
		                // Used layouts are the distinct CustomLayout of the slides; all layouts
		                // come from every master. Both lists are built before any layout is
		                // removed.
		                var canUsedLayouts = presentation.Slides.OfType<Slide>().Select(t => t.CustomLayout).Distinct().ToList();
		                var allLayouts = presentation.Designs.OfType<Design>().SelectMany(t => t.SlideMaster.CustomLayouts.OfType<CustomLayout>())
			                .ToList();

		                foreach (var customLayout in allLayouts.Except(canUsedLayouts))
		                {
			                slideComponent.TryClean(customLayout);
		                }

                    }
	                
                }

                for (int d = designs.Count - 1 ; d >= 0 ; d--)
                {
	                var design = designs[d];
	                
	                var avaliableComponents = slideComponents.Where(t => !(t is CompressPresentationLayout));
	                foreach (var component in avaliableComponents)
	                {
		                component.TryClean(design);
	                }
                }


                // Without Slides set, only layouts and designs are cleaned.
                if (_slides == null) return;
                var slides = presentation.Slides.OfType<Slide>().ToList();
                // Slides are matched to _slides by SlideIndex, which also works when the
                // presentation is the saved copy rather than the active one.
                var slideIds = _slides.Select(t => t.SlideIndex).ToList();
                var slidesForRead = slides.Where(slide => slideIds.Contains(slide.SlideIndex)).ToList();
                for (int i = slidesForRead.Count - 1 ; i >= 0 ; i--)
                {
	                // Cancellation is checked once per slide, so a slide already started is
	                // finished.
	                if (controller.IsCanceled) break;
	                var slide = slidesForRead[i];

                    var shapes = slide.Shapes.OfType<Shape>().ToList();

                    for (int j = shapes.Count - 1 ; j >= 0 ; j--)
                    {
	                    var shape = shapes[j];
                        foreach (var slideComponent in slideComponents.Where(way => !(way is CompressPresentationLayout)))
                        {
	                        slideComponent.TryClean(shape);
                        }
                    }

					// Shapes on a slide are cleaned before the slide itself.
					foreach (var slideComponent in slideComponents.Where(way => !(way is CompressPresentationLayout)))
					{
						slideComponent.TryClean(slide);
					}

                    // With 4 slides in _slides and all of them matched, the first pass has i = 3
                    // and gives 1/4, and the last has i = 0 and gives 4/4.
                    controller.SetProgress((_slides.Count - i) / (double)slidesForRead.Count);

                    // Yields briefly so the indicator can redraw and register a cancel request.
                    await Task.Delay(1);
                }

                controller.SetCancelable(true);
            }
            finally
            {
	            await controller.CloseAsync();
            }

        }

        /// <summary>
        /// Counting runs synchronously while the indicator shows, and a completed task is returned.
        /// </summary>
        private Task OnInitializeBusyIndicator(BusyIndicatorDialogController controller)
        {
	        controller.SetTitle("Analyzing presentation");
	        controller.SetMessage("Please wait...");
	        CalculateSlidesCount();
	        return Task.CompletedTask;
        }

        private Task OnWindowDeactivateBusyIndicator(BusyIndicatorDialogController controller)
        {
	        CalculateSlidesCount();
	        UpdateEditorVisibility();
	        return Task.CompletedTask;
        }

        #region compress method
        /// <summary>
        ///     压缩图片
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="quality">压缩质量</param>
        /// <param name="gifOptimizationLevel"></param>
        /// <param name="gifColorsValue"></param>
        private async Task CompressImage(string filePath, int quality,
            GifOptimizationLevel gifOptimizationLevel, int gifColorsValue)
        {
            // Opens the package for editing and collects the images referenced from slides and
            // from the layouts of each master. The masters' own images are not collected.
            var dialogSettings = new MetroDialogSettings
            {
            };

            var controller = await this.ShowBusyIndicatorAsyncEx("", "", false, dialogSettings);

            try
            {
	            controller.SetTitle(Resources.CompressImagesTitle);
	            controller.SetMessage("Compressing images...");
	            controller.SetCancelable(true);

	            using (var document = PresentationDocument.Open(filePath, true))
	            {
		            var presentationPart = document.PresentationPart;

		            if (presentationPart == null)
			            return;

		            var presentation = presentationPart.Presentation;

		            var lidList = new List<ImagePart>();

		            var slideIds = presentation.SlideIdList?.OfType<SlideId>();

		            if (slideIds != null)
		            {
			            foreach (var id in slideIds)
			            {
				            var rId = id.RelationshipId?.Value;

				            // A slide whose relationship cannot be resolved is skipped silently;
				            // the layout lookups below have no such guard.
				            if (rId != null)
					            try
					            {
						            var slide = presentationPart.GetPartById(rId) as SlidePart;

						            lidList.AddRange(GetImageParts(slide));
					            }
					            catch
					            {
					            }
			            }
		            }

		            var slidesId = presentation.SlideMasterIdList?.OfType<SlideMasterId>();

		            if (slidesId != null)
			            foreach (var id in slidesId)
			            {
				            var rId = id.RelationshipId?.Value;

				            if (rId != null)
				            {
					            var slidePart = (SlideMasterPart) presentationPart.GetPartById(rId);
					            var layoutIds = slidePart.SlideMaster.SlideLayoutIdList?.OfType<SlideLayoutId>();

					            if (layoutIds != null)
					                foreach (var layout in layoutIds)
					                {
						                var rLayoutId = layout.RelationshipId?.Value;

						                if (rLayoutId != null)
						                {
							                var part = (SlideLayoutPart) slidePart.GetPartById(rLayoutId);

							                lidList.AddRange(GetImageParts(part));

						                }

					                }

				            }

			            }

		            // Grouping by part URI means an image shared by several slides or layouts is
		            // compressed once.
		            var listBigImages = lidList.GroupBy(part => part.Uri.OriginalString).ToList();

		            var bigImageCount = listBigImages.Count;

		            for (var curCount = 0; curCount < listBigImages.Count; curCount++)
		            {
                        // Cancelling returns before the explicit presentation.Save call.
                        if (controller.IsCanceled) return;

			            var part = listBigImages[curCount].First();

			            using (var stream = part.GetStream(FileMode.Open))
			            {
				            using (var outStream = new MemoryStream())
				            {
					            await stream.CopyToAsync(outStream);

					            var thisStream = ImageCompressorHelper.CompressImage(outStream.ToArray(), quality, gifOptimizationLevel, gifColorsValue);

					            // A null result from the helper leaves the original image data in
					            // place.
					            if (thisStream != null)
					            {
						            part.FeedData(new MemoryStream(thisStream));
					            }

                                //进度回馈
					            controller.SetProgress((curCount + 1d) / bigImageCount);

					            await Task.Delay(1);
				            }
			            }
		            }

		            controller.SetCancelable(true);
		            controller.SetMessage("Saving...");
		            presentation.Save();
	            }
            }
            finally
            {
	            await controller.CloseAsync();
            }
        }
        #endregion

		#endregion

		#region Private Static

        /// <summary>
        /// Returns the ImageParts named by the embed attribute of every Blip under the part's root
        /// element. A null part or root gives an empty sequence, and ids that do not resolve to an
        /// ImagePart are dropped.
        /// </summary>
        private IEnumerable<ImagePart> GetImageParts(OpenXmlPart openXmlPart)
        {
	        return openXmlPart
		        ?.RootElement
		        ?.Descendants<Blip>()
		        .Select(t => t.Embed)
		        .Where(embed => !string.IsNullOrEmpty(embed))
		        .Select(embed => openXmlPart.GetPartById(embed) as ImagePart)
		        .Where(part => part != null)
		        ?? Enumerable.Empty<ImagePart>();
        }
        #endregion

    }
}
