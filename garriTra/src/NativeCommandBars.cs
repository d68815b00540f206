/*
 * Runs a PowerPoint command by its idMso, taken from the message through NativeHelper.Try.
 */
using System.Threading.Tasks;
using garriTra.Models.Plugin;

namespace garriTra
{
    public class NativeCommandBars
    {
        private readonly IAddin Addin;

        public NativeCommandBars(IAddin addin)
        {
            Addin = addin;
        }

        public object ExecuteMso(INative.Message config)
        {
            return NativeHelper.Try<IdMsoConfig>(config, async a =>
            {
                Addin.Application!.CommandBars.ExecuteMso(a.IdMso);
                await Task.CompletedTask;
            });
        }

        /// <summary>
        /// IdMso goes to CommandBars.ExecuteMso as given.
        /// </summary>
        public record IdMsoConfig(string IdMso);
    }
}
