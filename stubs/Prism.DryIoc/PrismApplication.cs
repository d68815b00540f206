// Stand-in for Prism.DryIoc.PrismApplication (Prism.DryIoc): a Prism application whose container is
// DryIoc; by default a new DryIoc container.
using DryIoc;
using Prism.DryIoc.Ioc;
using Prism.Ioc;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected override IContainerExtension CreateContainerExtension()
        {
            return new DryIocContainerExtension(new Container());
        }
    }
}
