// Stand-in for MvvmCross.Platforms.Wpf: a UserControl view; its view model is its DataContext and
// hears the view's life cycle.
using System;
using System.Windows;
using System.Windows.Controls;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Wpf.Views
{
    public class MvxWpfView : UserControl, IMvxWpfView, IDisposable
    {
        private IMvxViewModel _viewModel;
        private IMvxBindingContext _bindingContext;

        public MvxWpfView()
        {
            Loaded += MvxWpfView_Loaded;
            Unloaded += MvxWpfView_Unloaded;
        }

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

        private void MvxWpfView_Loaded(object sender, RoutedEventArgs e) => MvxWpfViewLife.Appear(ViewModel);

        private void MvxWpfView_Unloaded(object sender, RoutedEventArgs e) => MvxWpfViewLife.Destroy(ViewModel);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Loaded -= MvxWpfView_Loaded;
                Unloaded -= MvxWpfView_Unloaded;
            }
        }
    }
}
