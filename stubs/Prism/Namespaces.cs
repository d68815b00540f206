// Stand-in for Prism.Regions and Prism.Logging (Prism.Wpf, Prism.Core): the tree only names these
// namespaces in using directives and calls nothing in them; one type each keeps the namespace.
namespace Prism.Regions
{
    public interface IRegionManager
    {
    }
}

namespace Prism.Logging
{
    public interface ILoggerFacade
    {
    }
}
