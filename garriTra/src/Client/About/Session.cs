using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using MvvmCross;

namespace garriTra.Client.About
{
    /// <summary>
    /// CompleteCom completes once the add-in module has finished starting in PowerPoint
    /// (AddinStartupComplete), or at once when it already has or no add-in is registered.
    /// </summary>
    internal static class Session
    {
        private static readonly Lazy<Task> completeCom = new Lazy<Task>(WaitForStartup);

        public static Task CompleteCom => completeCom.Value;

        private static Task WaitForStartup()
        {
            if (!Mvx.IoCProvider.TryResolve<IAddin>(out var addin) || addin?.Instance is null)
            {
                return Task.CompletedTask;
            }

            var module = addin.Instance;
            // The module loads its ribbon just before it reports the start-up complete.
            if (module.IsConnected && module.RibbonUI is not null)
            {
                return Task.CompletedTask;
            }

            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler handler = null;
            handler = (sender, args) =>
            {
                module.AddinStartupComplete -= handler;
                tcs.TrySetResult(true);
            };
            module.AddinStartupComplete += handler;
            return tcs.Task;
        }
    }
}
