/*
 * Holds one file entry: its path, its file name and its last access time, all fixed at
 * construction. It also holds a thumbnail that is filled in later from raw image bytes and raises
 * change notifications.
 */
using garriTra.Helpers.ImageHelper;
using MvvmCross.ViewModels;
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace garriTra.App.Models
{
    public class Record : MvxNotifyPropertyChanged
    {
        private BitmapSource _thumbnail;
        private readonly string _name;
        private readonly string _path;
        private readonly DateTime _lastAccessTime;

        public Record(string path, DateTime lastAccessTime)
        {
            // Forward slashes become backslashes, and a null path stays null.
            _path = path?.Replace("/", "\\");
            // The name is null when no file exists at the path; the check uses the path as passed
            // in, before slashes are converted.
            _name =  File.Exists(path) ? System.IO.Path.GetFileName(path) : null;
            _lastAccessTime = lastAccessTime;
        }

        public string Name => _name;

        public string Path => _path;

        public DateTime LastAccessTime => _lastAccessTime;

        public BitmapSource Thumbnail
        {
            get => _thumbnail;
            private set => SetProperty(ref _thumbnail, value);
        }

        public void SetThumbnail(byte[] bytes)
        {
            // The bitmap is built and assigned on the main thread, where the change notification
            // is raised.
            AsyncDispatcher.ExecuteOnMainThreadAsync(() => Thumbnail = BitmapImageHelper.BitmapImageFromBytes(bytes));
        }
    }
}
