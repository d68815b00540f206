/*
 * A templated WPF control that shows an image resolved in the background from whatever is put in
 * Source. A Source change calls LoadImage, which starts a task that first, on the UI thread, pins
 * the size of the template's image part as a minimum and clears Target. It then resolves an
 * ImageSource: one given directly is used as is, and a string becomes a local file or a download.
 * Finally it returns to the UI thread to publish a clone into Target and IsTargetVisible and
 * release the pinned size. OnApplyTemplate must have run for the size pinning to find the image
 * part.
 */
using MvvmCross;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Session;
using MvvmCross.Logging;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Stretch = System.Windows.Media.Stretch;

namespace garriTra.Theme.Extensions.Controls
{
    [TemplatePart(Name = ImageName, Type = typeof(Image))]
    [TemplatePart(Name = PlaceholderName, Type = typeof(Image))]
    [StyleTypedProperty(Property = nameof(PlaceholderProperty), StyleTargetType = typeof(Image))]
    public class AsyncImage : Control
    {
        /// <summary>
        /// OnApplyTemplate looks these names up, and a template without a matching part leaves the
        /// field null instead of failing.
        /// </summary>
        public const string ImageName = "PART_Image";
        public const string PlaceholderName = "PART_Placeholder";

        public static readonly DependencyProperty StretchProperty;
        public static readonly DependencyProperty StretchDirectionProperty;
        public static readonly DependencyProperty SourceProperty;
        public static readonly DependencyProperty PlaceholderProperty;
        public static readonly DependencyProperty PlaceholderStyleProperty;
        public static readonly DependencyProperty TargetProperty;
        public static readonly DependencyProperty IsTargetVisibleProperty;

        /// <summary>
        /// Read only for its rendered size when a reload starts, and stays null until a template
        /// supplying the part is applied.
        /// </summary>
        private Image _image;
        private Image _placeholder;
        static AsyncImage()
        {
            // Defaults to None and binds two-way unless a binding says otherwise.
            StretchProperty = DependencyProperty.Register(
                nameof(Stretch), typeof(Stretch), typeof(AsyncImage),
                new FrameworkPropertyMetadata(Stretch.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            StretchDirectionProperty = DependencyProperty.Register(
                nameof(StretchDirection), typeof(StretchDirection), typeof(AsyncImage),
                new FrameworkPropertyMetadata(StretchDirection.Both, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            // Typed object so it can hold either an ImageSource or a string; WPF calls the
            // callback only when the effective value changes, and each call starts a new load.
            SourceProperty = DependencyProperty.Register(
                nameof(Source), typeof(object), typeof(AsyncImage),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
                    OnSourcePropertyChanged));

            PlaceholderProperty = DependencyProperty.Register(
                nameof(Placeholder), typeof(ImageSource), typeof(AsyncImage),
                new PropertyMetadata(default(ImageSource)));

            PlaceholderStyleProperty = DependencyProperty.Register(
                nameof(PlaceholderStyle), typeof(Style), typeof(AsyncImage),
                new PropertyMetadata(null));

            // Target and IsTargetVisible have internal setters, so outside code only reads them,
            // while LoadImage writes them with SetCurrentValue.
            TargetProperty = DependencyProperty.Register(
                nameof(Target), typeof(ImageSource), typeof(AsyncImage),
                new PropertyMetadata(default(ImageSource)));

            IsTargetVisibleProperty = DependencyProperty.Register(
                nameof(IsTargetVisible), typeof(bool), typeof(AsyncImage),
                new PropertyMetadata(false));

            // Makes WPF look up the default style, and with it the template, under the AsyncImage
            // type key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AsyncImage),
                new FrameworkPropertyMetadata(typeof(AsyncImage)));
        }

        /// <summary>
        /// Resolved from the MvvmCross container on every access and used only on the failure path.
        /// </summary>
        private IMvxLog Log => MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>();

        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        public StretchDirection StretchDirection
        {
            get { return (StretchDirection)GetValue(StretchDirectionProperty); }
            set { SetValue(StretchDirectionProperty, value); }
        }

        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public ImageSource Placeholder
        {
            get { return (ImageSource)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public Style PlaceholderStyle
        {
            get { return (Style)GetValue(PlaceholderStyleProperty); }
            set { SetValue(PlaceholderStyleProperty, value); }
        }

        public ImageSource Target
        {
            get { return (ImageSource)GetValue(TargetProperty); }
            internal set { SetValue(TargetProperty, value); }
        }

        public bool IsTargetVisible
        {
            get { return (bool)GetValue(IsTargetVisibleProperty); }
            internal set { SetValue(IsTargetVisibleProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _image = GetTemplateChild(ImageName) as Image;
            _placeholder = GetTemplateChild(PlaceholderName) as Image;
        }

        private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var image = d as AsyncImage;

            if (image == null)
            {
                return;
            }

            image.LoadImage();
        }

        private void LoadImage()
        {
            // Captured on the UI thread before the task starts, so the task resolves the value
            // that caused this load, and the final check can compare against it.
            var s = Source;
            // Each Source change starts its own task; a load whose Source has since changed leaves
            // the target to the newer load.
            Task.Run(async () =>
            {
                // Invoke blocks the background task until this runs, so Target is cleared before
                // resolution begins.
                Dispatcher.Invoke(() =>
                {
                    if (_image != null)
                    {
                        // set min height/width to maintain previous size
                        SetCurrentValue(MinWidthProperty, _image.ActualWidth);
                        // If the previous image rendered at 120 by 80, the control keeps MinWidth
                        // 120 and MinHeight 80 while Target is null, instead of collapsing.
                        SetCurrentValue(MinHeightProperty, _image.ActualHeight);
                    }
                    // hide target
                    SetCurrentValue(TargetProperty, null);
                });

                ImageSource bitmapImage = null;

                // A null Source skips resolution and ends with Target null and IsTargetVisible
                // false.
                if (s != null)
                {
                    try
                    {
                        switch (s)
                        {
                            // Any type other than ImageSource or string matches no case and leaves
                            // bitmapImage null, the same result as a null Source.
                            case ImageSource iSource:
                                bitmapImage = iSource;
                                break;
                            case string iFile:
                                string file = null;
                                // build bitmap image
                                if (Uri.TryCreate(iFile, UriKind.Absolute, out Uri source))
                                {
                                    // For a file URI the original string, not the URI's local
                                    // path, is passed to the helper.
                                    if (source.IsFile)
                                    {
                                        file = iFile;
                                    }
                                    else if ((source.Scheme == Uri.UriSchemeHttp || source.Scheme == Uri.UriSchemeHttps) && source.IsAbsoluteUri)
                                    {
                                        // try download image
                                        var internetClient = MvvmCross.Mvx.IoCProvider.Resolve<IClient>();
                                        // A null client leaves file null, so the image ends empty
                                        // without an error.
                                        if (internetClient != null)
                                        {
                                            file = await internetClient.DownloadImage(iFile);
                                        }
                                    }
                                }

                                try
                                {
                                    // A blank file name, such as an empty download result, skips
                                    // decoding and leaves bitmapImage null.
                                    if (!string.IsNullOrWhiteSpace(file))
                                    {
                                        bitmapImage = BitmapImageHelper.BitmapImageFromFile(file);
                                    }
                                }
                                catch (Exception)
                                {
                                    // A file that cannot be decoded is deleted before rethrowing;
                                    // for a download this clears the broken copy. A local path
                                    // given directly is left in place.
                                    if (file != null && file != iFile)
                                    {
                                        FileHelper.TryDeleteFile(file);
                                    }
                                    throw;
                                }

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure, including the rethrown decode error and any download
                        // exception, is logged with the Source and swallowed, so the load still
                        // reaches the final step with bitmapImage null.
                        Log.Error(ex, $"fail to load image: {s}");
                    }
                }

                // set target image
                Dispatcher.Invoke(() =>
                {
                    // If Source changed while this load ran, the result is dropped and the pinned
                    // minimum size stays in place for the newer load to release.
                    if (!Equals(Source, s))
                    {
                        return;
                    }

                    // Publishes a copy, so an ImageSource passed in through Source is not the same
                    // instance as Target.
                    var actualTarget = bitmapImage?.Clone();
                    SetCurrentValue(TargetProperty, actualTarget);
                    // True only when resolution produced an image.
                    SetCurrentValue(IsTargetVisibleProperty, actualTarget != null);

                    // Setting UnsetValue clears the values pinned at the start, so MinWidth and
                    // MinHeight come from style or default again.
                    SetValue(MinWidthProperty, DependencyProperty.UnsetValue);
                    SetValue(MinHeightProperty, DependencyProperty.UnsetValue);
                });
            }).ConfigureAwait(false);
        }
    }
}
