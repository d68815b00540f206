// Stand-in for MvvmCross.Platforms.Wpf: the views container that also builds a request's view and
// gives it its view model.
using System;
using System.Windows;
using MvvmCross.Exceptions;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Wpf.Views
{
    public class MvxWpfViewsContainer : MvxViewsContainer, IMvxWpfViewLoader
    {
        /// <summary>
        /// The view model is the request's instance, else one loaded through IMvxViewModelLoader.
        /// </summary>
        public FrameworkElement CreateView(MvxViewModelRequest request)
        {
            var viewType = GetViewType(request.ViewModelType);
            if (viewType == null)
                throw new MvxException("View Type not found for {0}", request.ViewModelType);

            var viewObject = Activator.CreateInstance(viewType);
            if (!(viewObject is FrameworkElement element))
                throw new MvxException("View {0} is not a FrameworkElement", viewType);

            // A view without IMvxWpfView is returned with no view model. The library's container
            // throws an MvxException for such a view instead.
            if (element is IMvxWpfView wpfView)
            {
                var viewModel = request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null
                    ? instanceRequest.ViewModelInstance
                    : Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
                wpfView.ViewModel = viewModel;
            }
            return element;
        }

        public FrameworkElement CreateView(Type viewType)
        {
            var viewObject = Activator.CreateInstance(viewType);
            if (!(viewObject is FrameworkElement element))
                throw new MvxException("View {0} is not a FrameworkElement", viewType);
            return element;
        }

        public FrameworkElement LoadView(MvxViewModelRequest request) => CreateView(request);
    }
}
