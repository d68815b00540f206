/*
 * Registers the diagnosis module as a plugin whose start-up and shutdown hooks complete
 * immediately without doing any work.
 */
using System.Threading.Tasks;
using garriTra.Models.Plugin;

namespace garriTra.Client.Diagnosis
{
    [Plugin(92)]
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            await Task.CompletedTask;
        }
    }
}
