/*
 * AsyncImage is a templated control that turns a Url into an image Source. Setting Url queues work
 * on the UI dispatcher. A file URL is loaded straight from disk. Any other absolute URL is
 * downloaded through the Session of the enclosing window's IMetroBasicModel data context, then
 * loaded from the downloaded path. IsBusy is true while that runs, and a missing result falls back
 * first to Placeholder, then to a built-in image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Models;
using garriTra.Controls.Properties;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Logger;
using MahApps.Metro.Controls;
using ProgressRing = MahApps.Metro.Controls.ProgressRing;
using Stretch = garriTra.Helpers.ImageHelper.Stretch;
#nullable enable
namespace garriTra.Controls.Controls;

[TemplatePart(Name = "ProgressRing", Type = typeof(ProgressRing))]
[TemplatePart(Name = "Image", Type = typeof(System.Windows.Controls.Image))]
public class AsyncImage : Control {
    public const string ImageName = "Image";

    public const string ProgressRingName = "ProgressRing";

    /// <summary>
    /// Defaults to true and is cleared only by the Url change handler, so a control whose Url is
    /// never set stays busy.
    /// </summary>
    public static readonly DependencyProperty IsBusyProperty =
        DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(AsyncImage), new PropertyMetadata(true));

    public static readonly DependencyProperty UrlProperty = DependencyProperty.Register(nameof(Url), typeof(string),
        typeof(AsyncImage),
        new PropertyMetadata(null, OnUrlPropertyChanged));

    public static readonly DependencyProperty StretchProperty =
        DependencyProperty.Register(nameof(Stretch), typeof(Stretch), typeof(AsyncImage),
            new PropertyMetadata(garriTra.Helpers.ImageHelper.Stretch.UniformToFill));

    public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(nameof(Source),
        typeof(ImageSource), typeof(AsyncImage),
        new PropertyMetadata(null));

    public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.Register(nameof(Placeholder),
        typeof(BitmapSource), typeof(AsyncImage), new PropertyMetadata(null));

    /// <summary>
    /// Built-in fallback, built once per instance in the constructor; used only when both the
    /// loaded image and Placeholder are null.
    /// </summary>
    private readonly BitmapSource _mplaceholder;

    private System.Windows.Controls.Image? _image;

    private ProgressRing? _progressRing;

    static AsyncImage() {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(AsyncImage),
            new FrameworkPropertyMetadata(typeof(AsyncImage)));
    }

    public bool IsBusy {
        get => (bool)GetValue(IsBusyProperty);
        set => SetValue(IsBusyProperty, value);
    }

    public string? Url {
        get => (string?)GetValue(UrlProperty);
        set => SetValue(UrlProperty, value);
    }

    public Stretch Stretch {
        get => (Stretch)GetValue(StretchProperty);
        set => SetValue(StretchProperty, value);
    }

    public ImageSource Source {
        get => (ImageSource)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public BitmapSource Placeholder {
        get => (BitmapSource)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public override void OnApplyTemplate() {
        base.OnApplyTemplate();
        // The as-casts leave these fields null when the template has no part of that name or type.
        _image = GetTemplateChild("Image") as System.Windows.Controls.Image;
        _progressRing = GetTemplateChild("ProgressRing") as ProgressRing;
    }

    /// <summary>
    /// Runs for every Url change, so several loads can overlap; the Url comparison after the await
    /// decides which one may write Source.
    /// </summary>
    private static void OnUrlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        DispatcherHelper.RunAsync(async () => {
            var asyncImage = d as AsyncImage;
            // The handler reads Url again instead of e.NewValue, so it always works on the
            // control's current value.
            asyncImage?.SetCurrentValue(IsBusyProperty, true);
            var url = asyncImage?.Url;
            if (url != null) {
                // A relative or malformed URL leaves uri null, so the placeholder is shown.
                Uri.TryCreate(url, UriKind.Absolute, out var uri);
                BitmapImage? image = null;
                if (uri != null && uri.IsFile) {
                    image = BitmapImageHelper.BitmapImageFromFile(url);
                }
                else if (uri != null && uri.IsAbsoluteUri) {
                    string? imagePath = null;
                    try {
                        // The download service is found by walking up to the enclosing Window; if
                        // that window's DataContext is not an IMetroBasicModel, nothing is
                        // downloaded and the placeholder is shown.
                        var metroWindow = asyncImage?.TryFindParent<Window>()?.DataContext as IMetroBasicModel;
                        if (metroWindow != null) {
                            imagePath = await metroWindow.Session.DownloadImage(url);
                            image = BitmapImageHelper.BitmapImageFromFile(imagePath);
                        }
                    }
                    catch (Exception exception) {
                        // The path is non-null only if the download finished, so this removes a
                        // downloaded file that then failed to load as an image.
                        if (imagePath != null) {
                            FileHelper.TryDeleteFile(imagePath);
                        }

                        Log.Error(exception, $"图片加载失败：{url}");
                    }
                }

                // A newer Url owns Source and IsBusy now.
                if (asyncImage?.Url != url) {
                    return;
                }

                // For example, a failed download with Placeholder unset gives image null and
                // Placeholder null, so the built-in _mplaceholder is used.
                asyncImage?.SetCurrentValue(SourceProperty, image ?? asyncImage.Placeholder ?? asyncImage._mplaceholder);
            }

            // Also reached when Url is null; Source then keeps whatever it held before.
            asyncImage?.SetCurrentValue(IsBusyProperty, false);
        });
    }

    public AsyncImage() {
        _mplaceholder = BitmapImageHelper.BitmapImageFromDrawing(Properties.Resources.Placeholder_Image);
    }
}
