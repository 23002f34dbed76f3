/*
 * Wraps opening a named-pipe service host and creating a client channel for one contract.
 */
using System;

namespace Ixletro.Client.BootLoader.Communication.Modern.Contracts
{
    public interface IWcfChannelWrapper
    {
        IDisposable CreateHost(Type serviceType, Type contractType, string basePath, string objectName);
        TService CreateClient<TService>(string basePath, string objectName);
    }
}
