// Stand-in for MvvmCross (Messenger plugin): loading it registers the messenger hub.
namespace MvvmCross.Plugin.Messenger
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();
        }
    }
}
