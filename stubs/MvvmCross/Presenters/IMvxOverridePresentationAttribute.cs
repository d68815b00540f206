// Stand-in for MvvmCross: a view implementing this chooses its presentation per request.
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxOverridePresentationAttribute
    {
        MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request);
    }
}
