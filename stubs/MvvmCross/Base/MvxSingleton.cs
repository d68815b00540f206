// Stand-in for MvvmCross: singletons that register themselves on construction.
using System;
using System.Collections.Generic;
using MvvmCross.Exceptions;
using MvvmCross.IoC;

namespace MvvmCross.Base
{
    public abstract class MvxSingleton : IDisposable
    {
        private static readonly List<MvxSingleton> Singletons = new List<MvxSingleton>();

        protected MvxSingleton()
        {
            lock (Singletons)
            {
                Singletons.Add(this);
            }
        }

        /// <summary>
        /// Disposes every singleton made so far (the IoC container among them), so that a new start begins empty.
        /// </summary>
        public static void ClearAllSingletons()
        {
            MvxSingleton[] all;
            lock (Singletons)
            {
                all = Singletons.ToArray();
                Singletons.Clear();
            }
            foreach (var singleton in all)
            {
                singleton.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }
    }

    public abstract class MvxSingleton<TInterface> : MvxSingleton
        where TInterface : class
    {
        private static TInterface _instance;

        protected MvxSingleton()
        {
            if (_instance != null)
                throw new MvxException("You cannot create more than one instance of MvxSingleton<{0}>", typeof(TInterface).Name);
            _instance = this as TInterface;
        }

        /// <summary>
        /// The instance made of a subclass; for a type that no subclass stands for (an outside
        /// interface), the one registered in the IoC container, else null.
        /// </summary>
        public static TInterface Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                var container = MvxSingleton<IMvxIoCProvider>._instance;
                if (container != null && container.TryResolve(out TInterface registered))
                    return registered;
                return null;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && ReferenceEquals(_instance, this))
                _instance = null;
            base.Dispose(isDisposing);
        }
    }
}
