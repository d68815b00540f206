using System.Diagnostics;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using static garriTra.Models.Plugin.INative;

namespace garriTra.Models;

public class NativeProcess : INativeProcess
{
    public object Start(Message config)
    {
        return NativeHelper.Try<StartConfig, ProcessConfig>(config, async (arg) =>
        {
            // UseShellExecute lets a document or a URL open in its default program; such a start
            // may give no process, and then the id is null.
            using var process = Process.Start(new ProcessStartInfo(arg.FileName, arg.Arguments ?? string.Empty)
            {
                UseShellExecute = true
            });
            return await Task.FromResult(new ProcessConfig(process?.Id));
        });
    }

    public object Kill(Message config)
    {
        return NativeHelper.Try<ProcessConfig>(config, KillProcess);
        async Task KillProcess(ProcessConfig a)
        {
            // An id that names no running process throws, and the page gets the error.
            using var process = Process.GetProcessById(a.Id.GetValueOrDefault());
            process.Kill();
            await Task.FromResult<int>(0);
        }
    }

    public record StartConfig(string FileName, string Arguments = null);

    public record ProcessConfig(int? Id);
}
