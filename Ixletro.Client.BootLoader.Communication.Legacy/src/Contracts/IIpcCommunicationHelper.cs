/*
 * Builds per-instance object names and IPC URLs from an instance Guid and a port.
 */
using System;

namespace Ixletro.Client.BootLoader.Communication.Legacy.Contracts
{
    public interface IIpcCommunicationHelper
    {
        string GetIpcPluginInstanceUrl(int portNumber, Guid instanceId);
        string GetIpcObjectName(Guid instanceId);
    }
}
