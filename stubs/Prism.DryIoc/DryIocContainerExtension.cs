// Stand-in for Prism.DryIoc.Ioc.DryIocContainerExtension (Prism.DryIoc): Prism's container abstraction
// over a DryIoc container, registering into and resolving from the container it is given.
using System;
using DryIoc;
using Prism.Ioc;

namespace Prism.DryIoc.Ioc
{
    public class DryIocContainerExtension : IContainerExtension
    {
        public DryIocContainerExtension(IContainer container)
        {
            Instance = container ?? throw new ArgumentNullException(nameof(container));
        }

        public IContainer Instance { get; }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            Instance.RegisterInstance(type, instance, IfAlreadyRegistered.Replace);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            Instance.Register(from, to, IfAlreadyRegistered.Replace);
            return this;
        }

        public bool IsRegistered(Type type)
        {
            // The container tells no registrations apart from its answers: a type it cannot
            // resolve is not registered.
            try
            {
                return Instance.Resolve(type) != null;
            }
            catch (ContainerException)
            {
                return false;
            }
        }

        public object Resolve(Type type) => Instance.Resolve(type);

        public void FinalizeExtension()
        {
        }
    }
}
