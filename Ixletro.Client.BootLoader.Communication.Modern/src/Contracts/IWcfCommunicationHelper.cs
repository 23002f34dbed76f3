/*
 * Builds the pipe base paths for the client application and for each plugin instance.
 */
using System;

namespace Ixletro.Client.BootLoader.Communication.Modern.Contracts
{
    public interface IWcfCommunicationHelper
    {
        string GetWcfClientAppBasePath();
        string GetWcfPluginBasePath(Guid instanceId);
    }
}
