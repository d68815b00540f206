/*
 * Entry points for the two long-running jobs: exporting a list of slides to image files one at a
 * time, and merging image files into one picture through DrawMergeImages. Both report progress as
 * a fraction from 0 to 1 and take an optional cancel check.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using garriTra.Plugins.JoinImages.Model;
using garriTra.Plugins.JoinImages.Properties;
using garriTra.Plugins.JoinImages.ViewModels.JoinImages;

namespace garriTra.Plugins.JoinImages.Helpers.ImageHelper
{
    public static class ImageHelper

    {
        #region 将幻灯片导出为图片
        /// <summary>
        /// 将幻灯片导出为图片
        /// </summary>
        public static async Task ExportIamges(List<ExportSlide> settings,Action<double> setProgress, Func<bool> isCancelled)
        {
            var imageCount = settings.Count;
            for (int i = 0; i < imageCount; i++)
            {
                // Cancellation stops before the next slide, and slides already exported stay on
                // disk.
                if (isCancelled?.Invoke() ?? false)
                {
                    return;
                }
                var setting = settings[i];
                setting.Slide.Export(setting.FilePath, setting.Filter, setting.Width,setting.Height);
                // Yields between slides so that progress and cancellation can be seen.
                await Task.Delay(1);
                setProgress?.Invoke((i + 1.0) / imageCount);
            }
        }
        #endregion
        #region 合并图片
        public static async Task MergeImages(JoinImageSettings settings, Action<double> setProgress, Func<bool> isCancelled)
        {
            // With no source paths, nothing is drawn and no file is written.
            if (settings.SourceImageFilePaths.Count == 0)
            {
                return;
            }

            // Oversized requests are rejected before any bitmap is allocated; the message text
            // comes from the resources.
            if (settings.AllWidth > 65535 || settings.AllHeight > 65535)
            {
                throw new Exception(Resources.JoinImages_ErrorMaxSize);
            }
            var drawer = new DrawMergeImages(settings);
            await drawer.Draw(setProgress,isCancelled);
        }
        #endregion
    }
}
