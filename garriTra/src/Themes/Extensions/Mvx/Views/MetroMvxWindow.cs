/*
 * Provides a MahApps.Metro window that also acts as an MvvmCross view, holding a view model and a
 * lazily created binding context and passing window lifecycle events on to the view model. The
 * constructor subscribes to Loaded, Unloaded and Closed. Loaded calls ViewAppearing then
 * ViewAppeared, while whichever of Unloaded or Closed fires first runs the disappearing and
 * destroy calls once, guarded by a flag. Dispose removes the three subscriptions, and the generic
 * subclass only adds a typed ViewModel and a binding-set factory.
 */
using System;
using System.Windows;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Wpf.Views;
using MvvmCross.ViewModels;
using garriTra.Themes.Extensions.Mvx.ViewModels;
using MahApps.Metro.Controls;

namespace garriTra.Themes.Extensions.Mvx.Views
{
    /// <summary>
    /// Base class for metro window views
    /// </summary>
    public class MetroMvxWindow : MetroWindow, IMvxWindow, IMvxWpfView, IDisposable
    {
        private IMvxBindingContext currentBindingContext;

        /// <summary>
        /// Set once the disappearing and destroy sequence has run, so Unloaded followed by Closed
        /// does not destroy the view model twice; it is never reset, so a window loaded again will
        /// not run that sequence a second time.
        /// </summary>
        private bool hasInitialized;
        private IMvxViewModel currentViewModel;
        private string viewIdentifier;

        public MetroMvxWindow()
        {
            this.Loaded += this.OnWindowLoaded;
            this.Unloaded += this.OnWindowUnloaded;
            this.Closed += this.OnWindowClosed;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public string Identifier
        {
            get => viewIdentifier;
            set => viewIdentifier = value;
        }

        public IMvxViewModel ViewModel
        {
            get => currentViewModel;
            set
            {
                currentViewModel = value;
                this.DataContext = value;

                // Reading BindingContext here can create it on demand when the IoC provider
                // exists, so the new view model also reaches a context that did not exist before
                // this call.
                if (this.BindingContext != null)
                {
                    this.BindingContext.DataContext = value;
                }
            }
        }

        public IMvxBindingContext BindingContext
        {
            get
            {
                if (this.currentBindingContext != null)
                    return this.currentBindingContext;
                // With no IoC provider, no context is created and the getter returns null, which
                // the ViewModel setter tolerates.
                if (MvvmCross.Mvx.IoCProvider != null)
                    this.CreateBindingContext();
                return this.currentBindingContext;
            }
            set => this.currentBindingContext = value;
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            this.InitializeViewModelOnce();
        }

        private void OnWindowUnloaded(object sender, RoutedEventArgs args)
        {
            this.InitializeViewModelOnce();
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs args)
        {
            this.ViewModel?.ViewAppearing();
            this.ViewModel?.ViewAppeared();
        }

        private void InitializeViewModelOnce()
        {
            if (!hasInitialized)
            {
                this.ViewModel?.ViewDisappearing();
                this.ViewModel?.ViewDisappeared();
                // ViewDestroy(true) follows both disappearing callbacks; with a null view model
                // all three calls are skipped but the flag is still set.
                this.ViewModel?.ViewDestroy(true);
                hasInitialized = true;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Unloaded -= this.OnWindowUnloaded;
                this.Loaded -= this.OnWindowLoaded;

                this.Closed -= this.OnWindowClosed;
            }
        }

        object IMvxDataConsumer.DataContext
        {
            get => this.DataContext;
            set => this.DataContext = value;
        }
    }

    /// <summary>
    /// Base class for metro window views
    /// </summary>
    public class MetroMvxWindow<TViewModel> : MetroMvxWindow, IMvxWpfView<TViewModel>
        where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        public MvxFluentBindingDescriptionSet<IMvxWpfView<TViewModel>, TViewModel> CreateBindingSet()
        {
            return this.CreateBindingSet<IMvxWpfView<TViewModel>, TViewModel>();
        }

        object IMvxDataConsumer.DataContext
        {
            get => this.DataContext;
            set => this.DataContext = value;
        }
    }
}
