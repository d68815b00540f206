/*
 * Icon whose Data is base64 image bytes. The constructor queues decoding on the main thread, so
 * Image stays null until the dispatcher runs and then raises PropertyChanged. Type is always
 * Base64.
 */
using System;
using System.ComponentModel;
using MvvmCross;
using MvvmCross.Base;
using System.Windows.Media;
using garriTra.Helpers.ImageHelper;
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class Base64IconModel : IBase64Icon, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly IconKind _type;
        private readonly string _data;
        private ImageSource _image;

        [JsonConstructor]
        public Base64IconModel(string data)
        {
            _type = IconKind.Base64;
            _data = data;

            // MvvmCross IoC with a main-thread dispatcher must be registered before any instance
            // is built, including during deserialization. Null or invalid base64 throws inside the
            // queued action, and Image stays null.
            Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>()
                .ExecuteOnMainThreadAsync(() => { Image = BitmapImageHelper.BitmapImageFromBytes(Convert.FromBase64String(data)); });
        }

        public IconKind Type => _type;

        public string Data => _data;

        /// <summary>
        /// Only Data and Type take part in JSON.
        /// </summary>
        [JsonIgnore]
        public ImageSource Image
        {
            get => _image;
            // The setter raises a change notification, so bindings pick up the image once it is set.
            private set
            {
                _image = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Image)));
            }
        }
    }
}
