/*
 * Top-level lifecycle: Initialize starts the plugin services and Dispose stops them.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts
{
    using System;

    public interface IIxletroPluginInstance : IDisposable
    {
        void Initialize();
    }
}
