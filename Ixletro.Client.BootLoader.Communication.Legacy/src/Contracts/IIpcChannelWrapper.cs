/*
 * Abstracts .NET Remoting IPC: hosting a service type under an object name and port, getting a
 * typed client proxy from a URL, unregistering a channel, and building service URLs.
 */
using Ixletro.Client.BootLoader.Core.Communication.Ipc;
using System;

namespace Ixletro.Client.BootLoader.Communication.Legacy.Contracts
{
    public interface IIpcChannelWrapper
    {
        IDisposable RegisterServiceChannel(Type serviceType, string objectName, int portNumber = 0, bool ensureSecurity = false);
        TService RegisterClientChannel<TService>(string url, int portNumber = 0, bool ensureSecurity = false);
        void UnregisterChannel(IIpcChannel channel);
        string GetServiceUrl(int portNumber, string objectName);
    }
}
