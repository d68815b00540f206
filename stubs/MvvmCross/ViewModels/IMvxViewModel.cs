// Stand-in for MvvmCross: the view model interfaces and their life cycle.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void ViewCreated();

        void ViewAppearing();

        void ViewAppeared();

        void ViewDisappearing();

        void ViewDisappeared();

        void ViewDestroy(bool viewFinishing = true);

        void Init(IMvxBundle parameters);

        /// <summary>
        /// MvvmCross's interface also has SaveState, which this stub lacks.
        /// </summary>
        void ReloadState(IMvxBundle state);

        void Start();

        void Prepare();

        Task Initialize();
    }

    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }
}
