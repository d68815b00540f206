using System.Threading.Tasks;
using garriTra.Core;
using garriTra.Models.Plugin;
using static garriTra.Models.Plugin.INative;

namespace garriTra.Models;

public class NativePath : INativePath
{
    public object GetTempFolder(Message config)
    {
        // The folder set in the settings, or the default one; it exists once this returns.
        return NativeHelper.Try<PathConfig>(config, async () =>
            await Task.FromResult(new PathConfig(ProductPaths.GetTempFolder())));
    }

    public record PathConfig(string Path);
}
