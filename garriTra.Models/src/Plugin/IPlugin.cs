/*
 * Plugin contract: a host set from outside, read-only identity strings, and lifecycle methods.
 */
using System;

namespace garriTra.Models.Plugin
{
    public interface IPlugin
    {
        IPluginHost Host { get; set; }

        string Id { get; }
        string Name { get; }
        string Version { get; }

        void Initialize();
        void Enable();
        void Disable();
        void Terminate();
    }
}
