// Stand-in for MvvmCross.Platforms.Wpf: a Window view (and its typed form, used as a XAML root with
// x:TypeArguments); its view model is its DataContext and hears the window's life cycle.
using System;
using System.Windows;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Wpf.Views
{
    public class MvxWindow : Window, IMvxWindow, IMvxWpfView, IDisposable
    {
        private IMvxViewModel _viewModel;
        private IMvxBindingContext _bindingContext;
        private bool _unloaded;

        public MvxWindow()
        {
            Loaded += MvxWindow_Loaded;
            Unloaded += MvxWindow_Unloaded;
            Closed += MvxWindow_Closed;
        }

        public string Identifier { get; set; }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set => MvxWpfViewLife.SetViewModel(this, _viewModel = value);
        }

        public IMvxBindingContext BindingContext
        {
            get => _bindingContext ?? MvxWpfViewLife.CreateBindingContext(this);
            set => _bindingContext = value;
        }

        object IMvxDataConsumer.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }

        private void MvxWindow_Loaded(object sender, RoutedEventArgs e) => MvxWpfViewLife.Appear(ViewModel);

        private void MvxWindow_Unloaded(object sender, RoutedEventArgs e) => Unload();

        private void MvxWindow_Closed(object sender, EventArgs e) => Unload();

        /// <summary>
        /// Closing and unloading both end the view; the view model hears it once.
        /// </summary>
        private void Unload()
        {
            if (_unloaded)
                return;
            _unloaded = true;
            MvxWpfViewLife.Destroy(ViewModel);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Loaded -= MvxWindow_Loaded;
                Unloaded -= MvxWindow_Unloaded;
                Closed -= MvxWindow_Closed;
            }
        }
    }

    public class MvxWindow<TViewModel> : MvxWindow, IMvxWpfView<TViewModel>
        where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
