/*
 * Names the pipe base paths. The client application always uses HtRp_Server. Each plugin instance
 * gets Plugin_{instanceId}, placed into the PluginInstanceWcfBasePath format, so distinct Guids
 * give distinct pipes.
 */
using System;

namespace Ixletro.Client.BootLoader.Communication.Modern
{
    public class WcfCommunicationHelper : Contracts.IWcfCommunicationHelper
    {
        public const string PluginInstanceFormat = "Plugin_{0}";

        public string GetWcfClientAppBasePath()
        {
            return string.Format("HtRp_{0}", "Server");
        }

        public string GetWcfPluginBasePath(Guid instanceId)
        {
            var pluginInstanceName = string.Format(PluginInstanceFormat, instanceId);
            return string.Format(Core.Constants.Communication.PluginInstanceWcfBasePath, pluginInstanceName);
        }
    }
}
