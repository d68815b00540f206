/*
 * Records which WPF window or Add-in Express task pane a presenter shows for each view-model
 * request, with its native handle and presentation attribute, and queries those records. HWndView
 * pairs a view with its handle, attribute, request and a stack of framework elements, and three
 * subclasses fix the view and attribute types. HWndViewsHelper adds extension methods on the
 * presenter that filter its HWndViews collection by record type, then by view-model instance,
 * view-model type or handle. For extended PowerPoint task panes it also picks the pane instance
 * that belongs to a given window and returns its view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garriTra.Theme.Extensions.Controls;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using AddinExpress.MSO;
using AddinExpress.PP;
using MvvmCross.ViewModels;

namespace garriTra.Theme.Extensions.Mvx.Presenters
{
    /// <summary>
    /// The helper's generic filters read HWnd and Request through IHWndView, so each record must
    /// expose both.
    /// </summary>
    public class HWndView<TView, TAttribute> : IHWndView
    {
        public HWndView(IntPtr hWnd, TView view, TAttribute attribute, MvxViewModelInstanceRequest request)
        {
            HWnd = hWnd;
            View = view;
            Attribute = attribute;
            Request = request;
            // Each record gets its own empty stack.
            Elements = new Stack<System.Windows.FrameworkElement>();
        }

        public TView View { get; set; }

        public TAttribute Attribute { get; set; }

        public IntPtr HWnd { get; set; }

        public MvxViewModelInstanceRequest Request { get; set; }

        public Stack<System.Windows.FrameworkElement> Elements { get; set; }
    }

    public class HWndWindow : HWndView<System.Windows.Window, MetroMvxWindowPresentationAttribute>
    {
        public HWndWindow(IntPtr hWnd, System.Windows.Window view, MetroMvxWindowPresentationAttribute attribute, MvxViewModelInstanceRequest request) : base(hWnd, view, attribute, request)
        {
        }
    }

    public class HWndTaskPane : HWndView<AddinExpress.MSO.CustomTaskPane, MetroMvxTaskPanePresentationAttribute>
    {
        public HWndTaskPane(IntPtr hWnd, CustomTaskPane view, MetroMvxTaskPanePresentationAttribute attribute, MvxViewModelInstanceRequest request) : base(hWnd, view, attribute, request)
        {
        }
    }
    
    public class HWndTaskPaneEx : HWndView<ADXPowerPointTaskPanesCollectionItem, MetroMvxTaskPaneExPresentationAttribute>
    {
        public HWndTaskPaneEx(IntPtr hWnd, ADXPowerPointTaskPanesCollectionItem view, MetroMvxTaskPaneExPresentationAttribute attribute, MvxViewModelInstanceRequest request) : base(hWnd, view, attribute, request)
        {
        }
    }



    public static class HWndViewsHelper
    {
        #region Window


        /// <summary>
        /// The result is a lazy sequence. A handle restricts it only when one is passed, and the
        /// public list methods never pass one. Matching uses the exact runtime type of the
        /// request's view-model instance, so subclasses are not found.
        /// </summary>
        private static IEnumerable<THWndView> GetHWndViewInternal<THWndView>(this IMetroMvxWpfViewPresenter presenter, Type viewModelType, IntPtr? hWnd = default) where THWndView : IHWndView
        {
            return presenter.HWndViews
                            .OfType<THWndView>()
                            .Where(p =>
                             {
                                 if (hWnd.HasValue)
                                     return (p.HWnd == hWnd);
                                 else
                                     return true;
                             })
                            .Where(p => p.Request.ViewModelInstance.GetType() == viewModelType);
        }


        /// <summary>
        /// Object.Equals calls the instance's own Equals, which is reference identity unless
        /// overridden. The result is null when nothing matches.
        /// </summary>
        private static THWndView GetHWndView<THWndView>(this IMetroMvxWpfViewPresenter presenter, IMvxViewModel viewModel) where THWndView : IHWndView

        {
            return presenter.HWndViews
                            .OfType<THWndView>()
                            .FirstOrDefault(p => Object.Equals(p.Request.ViewModelInstance, viewModel));
        }

        public static HWndWindow GetHWndWindow(this IMetroMvxWpfViewPresenter presenter, IMvxViewModel viewModel)
        {
            return presenter.GetHWndView<HWndWindow>(viewModel);
        }
        public static HWndWindow GetHWndWindow(this IMetroMvxWpfViewPresenter presenter, Type viewModelType, IntPtr? hWnd = default)
        {
            // An omitted handle becomes IntPtr.Zero, so a modal window then matches only if its
            // record holds a zero handle. Non-modal windows match on ViewModelType alone, and the
            // handle is ignored.
            hWnd = hWnd ?? IntPtr.Zero;
            return presenter.HWndViews
                            .OfType<HWndWindow>()
                            .FirstOrDefault(p =>
                             {
                                 if (p.Attribute.Modal)
                                     return (p.Request.ViewModelType == viewModelType) && (p.HWnd == hWnd);
                                 else
                                     return p.Request.ViewModelType == viewModelType;
                             });
        }

        /// <summary>
        /// Returns every window record for this exact view-model type, whatever its handle.
        /// </summary>
        public static IEnumerable<HWndWindow> GetHWndWindows(this IMetroMvxWpfViewPresenter presenter, Type viewModelType)
        {
            return presenter.GetHWndViewInternal<HWndWindow>(viewModelType);
        }

        #endregion Window

        #region TaskPane


        public static HWndTaskPane GetHWndTaskPane(this IMetroMvxWpfViewPresenter presenter, IMvxViewModel viewModel)
        {
            return presenter.GetHWndView<HWndTaskPane>(viewModel);
        }

        public static HWndTaskPane GetHWndTaskPane(this IMetroMvxWpfViewPresenter presenter, Type viewModelType, IntPtr? hWnd = default)
        {
            // Unlike non-modal windows, task panes always need a handle match; with no handle
            // passed, only records holding IntPtr.Zero are found.
            hWnd = hWnd ?? IntPtr.Zero;
            return presenter.HWndViews
                          .OfType<HWndTaskPane>()
                          .FirstOrDefault(p => p.Request.ViewModelType == viewModelType && (p.HWnd == hWnd));
        }

        public static IEnumerable<HWndTaskPane> GetHWndTaskPanes(this IMetroMvxWpfViewPresenter presenter, Type viewModelType)
        {
            return presenter.GetHWndViewInternal<HWndTaskPane>(viewModelType);
        }

        #endregion TaskPane


        #region TaskPaneEx


        public static HWndTaskPaneEx GetHWndTaskPaneEx(this IMetroMvxWpfViewPresenter presenter, IMvxViewModel viewModel)
        {
            // The lookup goes by the instance's runtime type rather than the instance, so it
            // returns the first record of that type even when several view models share it.
            return presenter.GetHWndTaskPaneEx(viewModel.GetType());
        }

        public static HWndTaskPaneEx GetHWndTaskPaneEx(this IMetroMvxWpfViewPresenter presenter, Type viewModelType)
        {
            // Extended panes are found by view-model type alone, and GetTaskPaneInstance then
            // picks the per-window instance.
            return presenter.HWndViews
                            .OfType<HWndTaskPaneEx>()
                            .FirstOrDefault(p => p.Request.ViewModelType == viewModelType);
        }

        public static ADXPowerPointTaskPane GetTaskPaneInstance(this HWndTaskPaneEx taskPaneEx, IntPtr? hWnd = default)
        {
            // Whether a handle was passed is noted before hWnd is given a value, so an omitted
            // handle does not filter the panes.
            var hasHWnd = hWnd.HasValue;
            hWnd = hWnd ?? IntPtr.Zero;
            // With one instance, no handle is compared and that instance is returned for any
            // window. A null taskPaneEx makes this false, and the method returns null.
            var isMultiWindowInstances = (taskPaneEx?.View.TaskPaneInstances.Count > 1);

            return taskPaneEx?.View.TaskPaneInstances
                .OfType<ADXPowerPointTaskPane>()
                .FirstOrDefault(pane =>
                {
                    if (hasHWnd && isMultiWindowInstances)
                    { 
                        // The pane's current window handle is replaced by its parent when one
                        // exists, and that handle is compared with the one passed in.
                        var current = pane.CurrentPowerPointWindowHandle; 
                        var parent = Vanara.PInvoke.User32.GetParent(current); 
                        if (parent.IsNull) parent = current; 
                        
                        return parent == (Vanara.PInvoke.HWND)(hWnd ?? IntPtr.Zero);
                    }
                    else
                    { 
                        return true; 
                    } 

                });
        }


        /// <summary>
        /// Returns null when no instance is found or the instance is not an AbstractControlHostEx.
        /// </summary>
        public static IMvxViewModel GetViewModelInstance(this HWndTaskPaneEx taskPaneEx, IntPtr? hWnd = default)
        {
            return taskPaneEx.GetTaskPaneInstance(hWnd) is AbstractControlHostEx content ? content.ViewModelInstance : null;
        }
        /// <summary>
        /// Filters by the exact runtime type of each request's view-model instance.
        /// </summary>
        public static IEnumerable<HWndTaskPaneEx> GetHWndTaskPaneExs(this IMetroMvxWpfViewPresenter presenter, Type viewModelType)
        {
            return presenter.GetHWndViewInternal<HWndTaskPaneEx>(viewModelType);
        }

        #endregion TaskPaneEx
    }




}
