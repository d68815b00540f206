/*
 * Tracks each view the presenter shows, together with the host window handle it belongs to, and
 * finds those records again. HWndView bundles four things: a view, its presentation attribute, the
 * handle and the navigation request. That request's view model instance and type are the keys for
 * lookups. HWndWindow fixes the view to a WPF window and HWndTaskPane to an add-in task pane.
 * HWndViewsHelper filters the presenter's HWndViews list by record kind, view model instance or
 * type, and handle, and returns the first match or null.
 */
using AddinExpress.MSO;
using garriTra.Themes.Extensions.Mvx.Presenters.Attributes;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace garriTra.Themes.Extensions.Mvx.Presenters
{
    public class HWndView<TView, TAttribute> : IHWndView
    {
        private TView _View;
        private TAttribute _Attribute;
        private nint _HWnd;
        private MvxViewModelInstanceRequest _Request;
        /// <summary>
        /// Created empty by the constructor, so it is non-null unless the setter replaces it.
        /// </summary>
        private Stack<FrameworkElement> _Elements;

        public HWndView(nint hWnd, TView view, TAttribute attribute, MvxViewModelInstanceRequest request)
        {
            HWnd = hWnd;
            View = view;
            Attribute = attribute;
            Request = request;
            Elements = new Stack<FrameworkElement>();
        }

        public TView View { get => _View; set => _View = value; }

        public TAttribute Attribute { get => _Attribute; set => _Attribute = value; }

        public nint HWnd { get => _HWnd; set => _HWnd = value; }

        public MvxViewModelInstanceRequest Request { get => _Request; set => _Request = value; }

        public Stack<System.Windows.FrameworkElement> Elements { get => _Elements; set => _Elements = value; }
    }

    public class HWndWindow : HWndView<Window, MetroMvxWindowPresentationAttribute>
    {
        public HWndWindow(
              nint hWnd
            , Window view
            , MetroMvxWindowPresentationAttribute attribute
            , MvxViewModelInstanceRequest request) : base(hWnd, view, attribute, request)
        {
        }
    }

    public class HWndTaskPane : HWndView<CustomTaskPane, MetroMvxTaskPanePresentationAttribute>
    {
        public HWndTaskPane(
              nint hWnd
            , CustomTaskPane view
            , MetroMvxTaskPanePresentationAttribute attribute
            , MvxViewModelInstanceRequest request) : base(hWnd, view, attribute, request)
        {
        }
    }

    public static class HWndViewsHelper
    {
        /// <summary>
        /// A null handle skips the handle filter, so records for every window match. The type test
        /// uses the runtime type of the stored instance, not Request.ViewModelType, so records
        /// whose instance is null never match a non-null type.
        /// </summary>
        private static IEnumerable<THWndView> GetHWndViews<THWndView>(this IMetroMvxWpfViewPresenter presenter, Type viewModelType, nint? hWnd = null) where THWndView : IHWndView
        {
            return presenter.HWndViews
                    .OfType<THWndView>()
                    .Where(p => !hWnd.HasValue || p.HWnd == hWnd.Value)
                    .Where(p => p.Request.ViewModelInstance?.GetType() == viewModelType)
                    ;
        }


        /// <summary>
        /// The cast to the interface makes == a reference comparison, so only the record holding
        /// this exact instance matches. With no match the result is default, which is null for
        /// these class types.
        /// </summary>
        private static THWndView GetHWndView<THWndView>(this IMetroMvxWpfViewPresenter presenter, IMvxViewModel viewModel) where THWndView : IHWndView
        {
            return presenter.HWndViews
                    .OfType<THWndView>()
                    .FirstOrDefault(p => ((IMvxViewModel)p.Request.ViewModelInstance) == viewModel)
                    ;
        }

        /// <summary>
        /// The view the presenter shows for this view model: its window, or the content of its task
        /// pane; null when it is shown by neither.
        /// </summary>
        public static object GetView(this IMvxViewModel viewModel)
        {
            // With no presenter registered, there is nothing to search, so the view is null rather
            // than an exception.
            if (!MvvmCross.Mvx.IoCProvider.TryResolve(out IMetroMvxWpfViewPresenter presenter))
            {
                return null;
            }

            // A window record wins over a task pane record. For a task pane, the content control
            // must be an IControlHost, otherwise the result is null even though the pane exists.
            return (object)presenter.GetHWndWindow(viewModel)?.View
                   ?? (presenter.GetHWndTaskPane(viewModel)?.View?.ContentControl as garriTra.Themes.Extensions.Controls.IControlHost)?.Child;
        }

        #region HWndWindow

        public static HWndWindow GetHWndWindow(this IMetroMvxWpfViewPresenter presenter, IMvxViewModel viewModel)
        {
            return presenter.GetHWndView<HWndWindow>(viewModel);
        }

        public static HWndWindow GetHWndWindow(this IMetroMvxWpfViewPresenter presenter, Type viewModelType, nint? hWnd = null)
        {
            // A missing handle becomes zero, so the handle clause below then matches only records
            // stored with a zero handle.
            hWnd ??= IntPtr.Zero;

            // A window outside the document-window domain matches any host handle for its type, so one
            // instance is shared across document windows. Every other window must match both type
            // and handle.
            return presenter.HWndViews
                    .OfType<HWndWindow>()
                    .Where(
                        p => (
                            p.Attribute.Domain != MetroMvxWindowDomain.DocumentWindow
                            && p.Request.ViewModelType == viewModelType
                            )
                            || p.Request.ViewModelType == viewModelType && p.HWnd == hWnd
                    )
                    .FirstOrDefault();
        }

        /// <summary>
        /// Returns the matching windows across all handles, in HWndViews order; an empty sequence
        /// means none is shown.
        /// </summary>
        public static IEnumerable<HWndWindow> GetHWndWindows(this IMetroMvxWpfViewPresenter presenter, Type viewModelType)
        {
            return presenter.GetHWndViews<HWndWindow>(viewModelType);
        }

        #endregion HWndWindow

        #region HWndTaskPane

        public static HWndTaskPane GetHWndTaskPane(this IMetroMvxWpfViewPresenter presenter, IMvxViewModel viewModel)
        {
            return presenter.GetHWndView<HWndTaskPane>(viewModel);
        }

        public static HWndTaskPane GetHWndTaskPane(this IMetroMvxWpfViewPresenter presenter, Type viewModelType, nint? hWnd = null)
        {
            // As for windows, a null handle becomes zero before comparing.
            hWnd ??= IntPtr.Zero;

            // Task panes have no domain exemption, so both the type and the exact handle must
            // match.
            return presenter.HWndViews
                    .OfType<HWndTaskPane>()
                    .Where(p => p.Request.ViewModelType == viewModelType && p.HWnd == hWnd)
                    .FirstOrDefault();
        }

        /// <summary>
        /// Every task pane whose view model instance has this type, whatever its handle.
        /// </summary>
        public static IEnumerable<HWndTaskPane> GetHWndTaskPanes(this IMetroMvxWpfViewPresenter presenter, Type viewModelType)
        {
            return presenter.GetHWndViews<HWndTaskPane>(viewModelType);
        }

        #endregion HWndTaskPane
    }
}
