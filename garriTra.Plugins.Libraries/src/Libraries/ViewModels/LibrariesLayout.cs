/*
 * Defines the layouts that present the libraries UI: every layout carries its kind, a thumbnail
 * read from the plugin's resources, and `Show`/`Close`. The generic base keeps the view model
 * being shown. The task-pane layout navigates MvvmCross to `LibrariesTaskPaneViewModel`. It then
 * takes the pane host and picks the view model tied to the current application window's handle.
 * While shown, it re-navigates a window's pane to no content kind whenever that window is
 * activated. The window layout creates one view model on the first `Show`, reuses it on later
 * calls, and forgets it once its window closes.
 */
using System;
using MvvmCross;
using MvvmCross.Navigation;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Plugin;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Properties;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.ViewModels;
using garriTra.Theme.Extensions.Mvx.Presenters;

namespace garriTra.Plugins.Libraries.ViewModels
{
    /// <summary>
    /// Contract for a libraries layout: its kind, a preview image, and async `Show`/`Close`.
    /// </summary>
    public interface ILibrariesLayout
    {
        LibrariesLayoutKind LayoutKind { get; }

        BitmapSource LayoutThumbnail { get; }

        Task Show(ContentKind? contentKind);

        Task Close();

    }

    public abstract class LibrariesLayout : ILibrariesLayout
    {
        public abstract Task Close();

        private readonly LibrariesLayoutKind _layoutKind;

        private readonly BitmapSource _layoutThumbnail;

        protected LibrariesLayout(LibrariesLayoutKind layoutKind)
        {
            _layoutKind = layoutKind;

            // The resource key is built from the enum name and value, e.g.
            // `LibrariesLayoutKind.TaskPane` gives `LibrariesLayoutKind_TaskPane_Image`; if the
            // resource is absent or not a `Bitmap`, the thumbnail stays null.
            _layoutThumbnail =
                (Resources.ResourceManager.GetObject($"{nameof(LibrariesLayoutKind)}_{layoutKind}_Image") as Bitmap)
                ?.ToBitmapSource();
        }

        public LibrariesLayoutKind LayoutKind => _layoutKind;

        public BitmapSource LayoutThumbnail => _layoutThumbnail;

        /// <summary>
        /// The base does nothing; overrides await it before doing their own work.
        /// </summary>
        public virtual Task Show(ContentKind? contentKind)
        {
            return Task.CompletedTask;
        }
    }

    public abstract class LibrariesLayout<T> : LibrariesLayout
        where T : LibrariesViewModel
    {
        /// <summary>
        /// Holds the view model currently shown by this layout; `Show` assigns it, and the window
        /// layout sets it back to null when its window closes.
        /// </summary>
        private T _librariesViewModelInstance;
        public T LibrariesViewModelInstance
        {
            get => _librariesViewModelInstance;
            set => _librariesViewModelInstance = value;
        }

        protected LibrariesLayout(LibrariesLayoutKind layoutKind) : base(layoutKind)
        {
            
        }
    }

    public class TaskPaneLibrariesLayout : LibrariesLayout<LibrariesTaskPaneViewModel>
    {
        private readonly IAddin _addin;

        /// <summary>
        /// Pane host looked up in `Show` and read by the window-activation handler to find the pane
        /// of the activated window.
        /// </summary>
        private HWndTaskPaneEx _hWndTaskPaneEx;

        public TaskPaneLibrariesLayout(IAddin addin) : base(LibrariesLayoutKind.TaskPane)
        {
            _addin = addin;
        }

        public override async Task Show(ContentKind? contentKind)
        {
            await base.Show(contentKind);

            if (_addin != null)
            {
                // Removing before adding leaves exactly one subscription, however many times
                // `Show` is called.
                _addin.AppEvents.WindowActivate -= AppEvents_WindowActivate;
                _addin.AppEvents.WindowActivate += AppEvents_WindowActivate;

                //创建自定义面板
                var hWnd = _addin?.Application.GetDirectHWnd();

                // Navigation creates the pane, so the host lookup after it can find the view model
                // for this window.
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<LibrariesTaskPaneViewModel>();

                _hWndTaskPaneEx = Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>().GetHWndTaskPaneEx(typeof(LibrariesTaskPaneViewModel));

                // Each application window has its own pane instance, so the view model is chosen
                // by the current window's handle.
                LibrariesViewModelInstance = _hWndTaskPaneEx.GetViewModelInstance(hWnd) as LibrariesTaskPaneViewModel;

                LibrariesViewModelInstance?.Navigate(contentKind);
                var app = (_Application)_addin.Application;
                // Activates the application's active window after the pane has been shown and
                // navigated.
                app.ActiveWindow.Activate();
            }
        }

        public override async Task Close()
        {
            if (_addin != null)
            {
                // Unsubscribing stops window switches from navigating panes once the layout is
                // closed.
                _addin.AppEvents.WindowActivate -= AppEvents_WindowActivate;

                if (LibrariesViewModelInstance != null)
                {
                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(LibrariesViewModelInstance);
                }
            }
        }

        /// <summary>
        /// Navigates the pane of the newly active window to no content kind; with no add-in, the
        /// lookup uses `IntPtr.Zero`.
        /// </summary>
        private void AppEvents_WindowActivate(object Wn, object Sh, object Doc)
        {
            var hWnd = _addin?.Application.GetDirectHWnd() ?? IntPtr.Zero;
            (_hWndTaskPaneEx.GetViewModelInstance(hWnd) as LibrariesTaskPaneViewModel)?.Navigate(null);
        }

    }

    public abstract class WindowLibrariesLayout<T> : LibrariesLayout<T>
        where T : LibrariesViewModel
    {
        protected WindowLibrariesLayout(LibrariesLayoutKind layoutKind) : base(layoutKind)
        {
        }

        public override async Task Show(ContentKind? contentKind)
        {
            await base.Show(contentKind);

            // Only the first `Show`, or the first after the window closed, builds and navigates a
            // view model; every call then navigates it to `contentKind`.
            if (LibrariesViewModelInstance == null)
            {
                LibrariesViewModelInstance = Mvx.IoCProvider.IoCConstruct<T>();
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(LibrariesViewModelInstance);
                var window = Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>()
                    .GetHWndWindow((IMvxViewModel)LibrariesViewModelInstance)?.View;
                if (window != null)
                {
                    // Clearing the instance on close makes the next `Show` build a fresh window;
                    // if no window is found, the instance is kept.
                    window.Closed += (sender, args) => LibrariesViewModelInstance = null;
                }
            }

            (LibrariesViewModelInstance as LibrariesViewModel)?.Navigate(contentKind);
        }

        /// <summary>
        /// Does nothing when no view model is shown.
        /// </summary>
        public override async Task Close()
        {
            if (LibrariesViewModelInstance != null)
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(LibrariesViewModelInstance);
            }
        }
    }
}
