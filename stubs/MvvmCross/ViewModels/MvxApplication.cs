// Stand-in for MvvmCross: the core application object, which makes the view model locator.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();

        Task Startup();

        IMvxViewModelLocator FindViewModelLocator(MvxViewModelRequest request);
    }

    public class MvxApplication : IMvxApplication
    {
        private IMvxViewModelLocator _defaultLocator;

        /// <summary>
        /// Made on first use, so that what the locator resolves in its constructor is registered by then.
        /// </summary>
        protected IMvxViewModelLocator DefaultLocator => _defaultLocator ??= CreateDefaultViewModelLocator();

        protected virtual IMvxViewModelLocator CreateDefaultViewModelLocator()
        {
            return new MvxDefaultViewModelLocator();
        }

        public virtual void Initialize()
        {
        }

        public virtual Task Startup()
        {
            return Task.CompletedTask;
        }

        public virtual IMvxViewModelLocator FindViewModelLocator(MvxViewModelRequest request)
        {
            return DefaultLocator;
        }
    }
}
