// Stand-in for MvvmCross: holds the one setup and runs it once.
using MvvmCross.Base;

namespace MvvmCross.Core
{
    public abstract class MvxSetupSingleton : MvxSingleton<MvxSetupSingleton>
    {
        private readonly object _lockObject = new object();
        private bool _initialized;

        protected MvxSetup Setup { get; private set; }

        protected static TMvxSetupSingleton EnsureSingletonAvailable<TMvxSetupSingleton>()
            where TMvxSetupSingleton : MvxSetupSingleton, new()
        {
            if (Instance is TMvxSetupSingleton existing)
                return existing;
            var singleton = new TMvxSetupSingleton();
            singleton.CreateSetup();
            return singleton;
        }

        protected virtual void CreateSetup()
        {
            Setup = MvxSetup.Instance();
        }

        /// <summary>
        /// Runs the setup's primary and secondary steps, the first time only.
        /// </summary>
        public virtual void EnsureInitialized()
        {
            lock (_lockObject)
            {
                if (_initialized)
                    return;
                _initialized = true;
                Setup.InitializePrimary();
                Setup.InitializeSecondary();
            }
        }
    }
}
