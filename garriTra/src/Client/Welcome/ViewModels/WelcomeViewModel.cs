/*
 * Drives a welcome dialog that shows four scrolling, fading background layers over an
 * accent-coloured gradient, and offers commands to open the guides or to load a libraries plugin
 * and then close. The `initialized` flag is first copied from the client's login state in
 * InitializeViewModel. After that, every completed or failed client request overwrites it with the
 * event's value. LoadPluginAsync does nothing while that flag is false, so the startup and library
 * commands, which share one path, close the dialog without loading the plugin in that state.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Vanara.Extensions.Reflection;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Client.Session;
using garriTra.Models.Event;
using garriTra.Models.Plugin;
using garriTra.Themes.Core;
using garriTra.Themes.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Stretch = System.Windows.Media.Stretch;
using Task = System.Threading.Tasks.Task;

namespace garriTra.Client.Welcome.ViewModels
{
    public class WelcomeViewModel : MetroDialogModel
    {
        private const double Duration = 1;
        private readonly IClient client;
        private GuidesViewModel guidesViewModel;
        /// <summary>
        /// Gates LoadPluginAsync; false until InitializeViewModel runs, then replaced by each
        /// request event's value.
        /// </summary>
        private bool initialized;
        private bool licenseTokenNotificationViewAvailable;
        private bool isViewGuidesButtonVisible;
        private bool isViewGuidesVisible;
        private IMvxCommand showLibraryCommand;
        private IMvxCommand startupCommand;
        private IMvxCommand viewGuidesCommand;
        private readonly ObservableCollection<FrameworkElement> backgrounds;
        private readonly Brush backgroundBrush;

        public WelcomeViewModel(IClient client)
        {
            this.client = client;
            // The guides child comes from the IoC container and is given this dialog as its
            // parent.
            guidesViewModel = Mvx.IoCProvider.IoCConstruct<GuidesViewModel>();
            guidesViewModel.ParentViewModel = this;
            isViewGuidesButtonVisible = true;

            // Builds four layers with index a from 0 to 3, loading localized bitmaps
            // Welcome_PageBackground_1 to Welcome_PageBackground_4.
            backgrounds =
                new ObservableCollection<FrameworkElement>(Enumerable.Range(0, 4).Select(a =>
                    {
                        // Speed factor: a=0 gives 0.7 and a=3 gives 1.0. The move lasts 1/duration
                        // minutes, so about 1.43 minutes for the first layer and 1 minute for the
                        // last, and later layers scroll faster.
                        var duration = 1.0 / 10.0 * a + 0.7;
                        var bitmapSource = LocalizationManager.GetResource<System.Drawing.Bitmap>($"Welcome_PageBackground_{a + 1}").ToBitmapSource();
                        var width = bitmapSource.PixelWidth;
                        var height = bitmapSource.PixelHeight;
                        var random = new Random();
                        // Random start up to half an image width to the left. For example, width
                        // 1000 and NextDouble 0.4 give cx = -200 and tx = -1200, so each cycle
                        // slides exactly one width.
                        var offsetX = -(random.NextDouble() * 0.5 * width);
                        var cx = offsetX;
                        var tx = offsetX - width;

                        // Three widths wide so that tiled content still fills the area while the
                        // layer is shifted left by up to one and a half widths.
                        var widthBorder = width * 3;
                        var heightBorder = height;

                        var border = new Border
                        {
                            Width = widthBorder,
                            Height = heightBorder,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            Margin = new Thickness(0, 8, 0, 0),
                            RenderTransform = new TranslateTransform(cx, 0),
                            Opacity = 0
                        };

                        var image = new Image
                        {
                            Source = bitmapSource,
                            Stretch = Stretch.Uniform
                        };

                        // Absolute viewport sized to the bitmap's pixels makes the pattern repeat
                        // every image width, so the jump from tx back to cx lands on an identical
                        // frame.
                        var brush = new VisualBrush(image)
                        {
                            TileMode = TileMode.Tile,
                            Viewport = new Rect(new Size(width, height)),
                            ViewportUnits = BrushMappingMode.Absolute
                        };

                        border.Background = brush;

                        // Animations start only once the border is loaded into the visual tree.
                        border.Loaded += (sender, args) =>
                        {
                            var sb = new Storyboard();
                            var fadeAnimation = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(0.5)));
                            Storyboard.SetTarget(fadeAnimation, border);
                            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath("Opacity"));
                            sb.Children.Add(fadeAnimation);

                            // Repeats forever from cx to tx; Stop only matters if the animation
                            // ends, when the property returns to its base value.
                            var moveAnimation = new DoubleAnimation(cx, tx, TimeSpan.FromMinutes(1 / duration),
                                FillBehavior.Stop)
                            {
                                RepeatBehavior = RepeatBehavior.Forever
                            };
                            Storyboard.SetTarget(moveAnimation, border);
                            Storyboard.SetTargetProperty(moveAnimation, new PropertyPath("RenderTransform.X"));

                            sb.Children.Add(moveAnimation);
                            border.BeginStoryboard(sb);
                        };

                        return border;
                    })
                );

            try
            {
                // FindResource throws when the key is missing, which sends control to the DarkBlue
                // fallback.
                var color = (Color)Application.Current.FindResource("AccentColor");
                // Alpha runs from 229 to 0 along angle 0, so the accent colour fades out from left
                // to right.
                var color1 = Color.FromArgb(229, color.R, color.G, color.B);
                var color2 = Color.FromArgb(0, color.R, color.G, color.B);
                backgroundBrush = new LinearGradientBrush(color1, color2, 0);
            }
            catch (Exception)
            {
                backgroundBrush = Brushes.DarkBlue;
            }
        }

        public ObservableCollection<FrameworkElement> Backgrounds => backgrounds;

        public Brush BackgroundBrush => backgroundBrush;

        public bool IsViewGuidesVisible
        {
            get => isViewGuidesVisible;
            set => SetProperty(ref isViewGuidesVisible, value);
        }

        public bool IsViewGuidesButtonVisible
        {
            get => isViewGuidesButtonVisible;
            set
            {
                SetProperty(ref isViewGuidesButtonVisible, value);
                // LastBackgroundImageVisible is computed from this field, so its change has to be
                // raised by hand.
                RaisePropertyChanged(nameof(LastBackgroundImageVisible));
            }
        }

        public bool LastBackgroundImageVisible => !isViewGuidesButtonVisible;

        public GuidesViewModel GuidesViewModel
        {
            get => guidesViewModel;
            set => SetProperty(ref guidesViewModel, value);
        }

        public IMvxCommand ViewGuidesCommand =>
            viewGuidesCommand ?? (viewGuidesCommand = new MvxCommand(() =>
                {
                    // Resets the guides to their first page before showing them.
                    guidesViewModel.NavigateTo(0);
                    IsViewGuidesVisible = true;
                }));

        public IMvxCommand StartupCommand => startupCommand ?? (startupCommand = new MvxAsyncCommand(async () =>
        {
            await LoadPluginAsync();
            // Closes whether or not the plugin was found or loaded.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
        }));

        public IMvxCommand ShowLibraryCommand => showLibraryCommand ?? (showLibraryCommand = new MvxAsyncCommand(
            async () =>
            {
                await LoadPluginAsync();
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
            }));

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Takes the current login state; later request events keep it up to date.
            initialized = client.IsLoggedIn;
            licenseTokenNotificationViewAvailable = false;
            client.RequestCompleted += OnClientStateChanged;
            client.RequestFailed += OnClientStateChanged;
        }

        private async Task LoadPluginAsync()
        {
            if (!initialized)
                return;

            // Finds the plugin by exact runtime type name; FirstOrDefault yields null when none
            // matches.
            var plugin = Mvx.IoCProvider.Resolve<IAddin>().Plugins.FirstOrDefault(p => p.GetType().FullName == "garriTra.Plugins.Libraries.Plugin");
            // Calls ShowLibrariesPanel by reflection with an empty string and awaits its task. A
            // missing plugin falls back to a completed task, so nothing happens.
            await (plugin?.InvokeMethod<Task>("ShowLibrariesPanel", string.Empty) ?? Task.CompletedTask);
        }

        private void OnClientStateChanged(object sender, EventArgs<bool> e)
        {
            // Both completion and failure report their outcome through e.Value, which becomes the
            // new gate for plugin loading.
            initialized = e.Value;
        }
    }
}
