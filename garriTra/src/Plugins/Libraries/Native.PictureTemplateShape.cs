/*
 * Inserts content from a file into the running presentation app: a picture placed on the active
 * slide, a whole presentation opened, or one shape copied onto the active slide. Every method
 * first rejects a missing file with FileNotFoundException. Each logs any failure through the
 * ILogger resolved from the MvvmCross container and rethrows it. The picture and shape inserts
 * also delete the source file on failure, and each starts a new undo entry first. All work runs
 * synchronously; the returned task is already complete.
 */
using System;
using System.Windows;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Vanara.Extensions.Reflection;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MoreLinq.Extensions;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Models.Plugin;

namespace garriTra.Plugins.Libraries
{
    public partial class Native : INative
    {
        // 添加图片到当前页
        public async Task AddPicture(PictureApplyConfig config)
        {
            var path = config.FilePath;
            // The file check sits outside the try, so a missing path is never passed to the delete
            // below.
            if (!File.Exists(path)) throw new FileNotFoundException();
            try
            {
                var Application = addin.Application;
                var Window = Application.ActiveWindow;
                var Presentation = Application.ActivePresentation;
                var View = Window.View.Slide;
                if (View == null) throw new Exception("Init Error");
                // Opens a new undo entry so that the insert can be undone in one step.
                Application.StartNewUndoEntry();

                var size = Presentation.GetSlideSize();

                // The picture is embedded rather than linked and placed at (0,0) with the slide's
                // size. A 960x540 slide gives a 960x540 picture, stretched whatever its aspect
                // ratio.
                var Shape = ((Slide)View).Shapes.AddPicture(path, MsoTriState.msoFalse, MsoTriState.msoTrue, 0f, 0f, (float)size.Width, (float)size.Height);
                Shape.Select(MsoTriState.msoTrue);
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "AddPicture");
                File.Delete(path);
                throw;
            }
            await Task.CompletedTask;
        }

        // 打开演示文稿
        public async Task Apply(PresentationApplyConfig config)
        {
            var path = config.FilePath;
            if (!File.Exists(path)) throw new FileNotFoundException();
            try
            {
                var Application = addin.Application;
                // A null result ends the method quietly, with no activation and no error.
                var Presentation = Application.TryOpenPresentation(path);
                if (Presentation == null) return;

                var version = Application.GetVersion();
                // Only WPS, PowerPoint 2013 and PowerPoint 2016 get their first window zoom reset
                // to 100 percent.
                if (version == garriTra.Helpers.ApplicationHelper.Version.Wps || version == garriTra.Helpers.ApplicationHelper.Version.PowerPoint2013 || version == garriTra.Helpers.ApplicationHelper.Version.PowerPoint2016)
                {
                    Presentation.Windows[1].View.Zoom = 100;
                }
                Application.Activate();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "Apply");
                throw;
            }
            await Task.CompletedTask;
        }

        // 复制形状到当前页
        public async Task Apply(ShapeApplyConfig config)
        {
            var path = config.FilePath;
            if (!File.Exists(path)) throw new FileNotFoundException();
            Presentation Presentation = null;
            try
            {
                var Application = addin.Application;
                var View = Application.ActiveWindow.View.Slide;
                if (View == null) throw new Exception("Init Error");
                Application.StartNewUndoEntry();

                // Opens the source as read-write, titled and without a window, so the user does
                // not see it.
                Presentation = Application.Presentations.Open(path, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                // Indexes are one-based, so this copies only the first shape of the first slide,
                // through the clipboard.
                Presentation.Slides[1].Shapes[1].Copy();
                Presentation.Close();
                // The paste goes through the slide's Shapes property, read by reflection, into the
                // slide shown in the active window.
                View.GetPropertyValue<Shapes>(nameof(Slide.Shapes)).Paste();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "Apply");
                if (Presentation != null)
                {
                    Presentation.Close();
                }
                File.Delete(path);
                throw;
            }
            await Task.CompletedTask;
        }
    }
}
