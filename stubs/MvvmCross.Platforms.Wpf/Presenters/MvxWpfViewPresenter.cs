// Stand-in for MvvmCross.Platforms.Wpf: the default WPF presenter: windows for Window views and
// MvxWindowPresentationAttribute, the root control's content otherwise.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MvvmCross.Platforms.Wpf.Presenters.Attributes;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Wpf.Presenters
{
    public interface IMvxWpfViewPresenter : IMvxViewPresenter
    {
    }

    public class MvxWpfViewPresenter : MvxAttributeViewPresenter, IMvxWpfViewPresenter
    {
        private readonly ContentControl _root;
        private readonly List<Window> _windows = new List<Window>();
        private IMvxWpfViewLoader _wpfViewLoader;

        public MvxWpfViewPresenter(ContentControl root = null)
        {
            _root = root;
        }

        protected IMvxWpfViewLoader WpfViewLoader => _wpfViewLoader ??= Mvx.IoCProvider.Resolve<IMvxWpfViewLoader>();

        public override void RegisterAttributeTypes()
        {
            AttributeTypesToActionsDictionary.Register<MvxWindowPresentationAttribute>(ShowWindow, CloseWindow);
            AttributeTypesToActionsDictionary.Register<MvxContentPresentationAttribute>(ShowContent, CloseContent);
        }

        public override MvxBasePresentationAttribute CreatePresentationAttribute(Type viewModelType, Type viewType)
        {
            if (viewType != null && typeof(Window).IsAssignableFrom(viewType))
                return new MvxWindowPresentationAttribute { ViewModelType = viewModelType, ViewType = viewType };
            return new MvxContentPresentationAttribute { ViewModelType = viewModelType, ViewType = viewType };
        }

        protected virtual Task<bool> ShowWindow(Type viewType, MvxWindowPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var element = WpfViewLoader.CreateView(request);
            // The wrapper window gets no identifier. The library's MvxWindowPresentationAttribute
            // also carries an Identifier that its presenter gives to the window.
            var window = element as Window ?? new MvxWindow { Content = element, DataContext = element.DataContext };
            if (window is MvxWindow mvxWindow && element is IMvxWpfView view && mvxWindow.ViewModel == null)
                mvxWindow.ViewModel = view.ViewModel;
            window.Closed += (sender, args) => _windows.Remove(window);
            _windows.Add(window);
            if (attribute.Modal)
                window.ShowDialog();
            else
                window.Show();
            return Task.FromResult(true);
        }

        protected virtual Task<bool> CloseWindow(IMvxViewModel toClose, MvxWindowPresentationAttribute attribute)
        {
            var window = _windows.LastOrDefault(w => ReferenceEquals(w.DataContext, toClose));
            if (window == null)
                return Task.FromResult(false);
            window.Close();
            return Task.FromResult(true);
        }

        protected virtual Task<bool> ShowContent(Type viewType, MvxContentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            if (_root == null)
                return Task.FromResult(false);
            // Each show replaces the root's content and keeps no stack, so closing leaves the root
            // empty. The library's presenter stacks content per host, and closing brings the
            // previous view back.
            _root.Content = WpfViewLoader.CreateView(request);
            return Task.FromResult(true);
        }

        protected virtual Task<bool> CloseContent(IMvxViewModel toClose, MvxContentPresentationAttribute attribute)
        {
            if (_root?.Content is FrameworkElement element && ReferenceEquals(element.DataContext, toClose))
            {
                _root.Content = null;
                return Task.FromResult(true);
            }
            return Task.FromResult(false);
        }
    }
}
