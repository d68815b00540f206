/*
 * Plugin lifecycle: Initialize and Terminate, each run asynchronously as a Task.
 */
using System.Threading.Tasks;

namespace garriTra.Models.Plugin
{
    public interface IPlugin
    {
        Task Initialize();

        Task Terminate();
    }
}
