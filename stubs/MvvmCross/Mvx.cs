// Stand-in for MvvmCross: the static entry point to the IoC container.
using MvvmCross.Base;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        /// <summary>
        /// The container made by <see cref="MvxIoCProvider.Initialize"/> (or by a setup); null before that.
        /// </summary>
        public static IMvxIoCProvider IoCProvider => MvxSingleton<IMvxIoCProvider>.Instance;
    }
}
