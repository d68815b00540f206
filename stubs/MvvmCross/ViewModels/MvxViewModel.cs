// Stand-in for MvvmCross: the base view model; every life-cycle step does nothing unless overridden.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        protected MvxViewModel()
        {
        }

        /// <summary>
        /// The task of <see cref="Initialize"/> as the view model loader started it.
        /// </summary>
        public Task InitializeTask { get; set; }

        public virtual void ViewCreated()
        {
        }

        public virtual void ViewAppearing()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappearing()
        {
        }

        public virtual void ViewDisappeared()
        {
        }

        public virtual void ViewDestroy(bool viewFinishing = true)
        {
        }

        public void Init(IMvxBundle parameters)
        {
            InitFromBundle(parameters);
        }

        public void ReloadState(IMvxBundle state)
        {
            ReloadFromBundle(state);
        }

        public virtual void Start()
        {
        }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }

        protected virtual void InitFromBundle(IMvxBundle parameters)
        {
        }

        protected virtual void ReloadFromBundle(IMvxBundle state)
        {
        }
    }
}
