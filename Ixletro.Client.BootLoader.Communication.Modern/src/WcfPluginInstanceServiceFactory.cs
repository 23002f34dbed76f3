/*
 * Starts a new WCF host for one plugin instance on every CreateService call. It picks a new Guid
 * and turns it into a pipe base path through the helper. It then opens the host with the service
 * and contract types from the base class, under the plugin-instance object name. The returned
 * PluginInstanceState carries the Guid, the host's disposable (disposing it closes the pipe) and
 * port 0.
 */
using System;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;
using BasePluginInstanceServiceFactory = Ixletro.Client.BootLoader.Core.Communication.BasePluginInstanceServiceFactory;

namespace Ixletro.Client.BootLoader.Communication.Modern
{
    public class WcfPluginInstanceServiceFactory : BasePluginInstanceServiceFactory, Core.Contracts.Communication.IPluginInstanceServiceFactory
    {
        private readonly IWcfCommunicationHelper _wcfCommunicationHelper;
        private readonly IWcfChannelWrapper _wcfChannelWrapper;

        public WcfPluginInstanceServiceFactory(Core.Contracts.Communication.ICommunicationSettingsFactory communicationSettingsFactory,
            IWcfCommunicationHelper wcfCommunicationHelper, 
            Core.Contracts.Communication.IPluginSettingsFactory pluginSettingsFactory, 
            IWcfChannelWrapper wcfChannelWrapper)
            : base(pluginSettingsFactory, communicationSettingsFactory)
        {
            _wcfCommunicationHelper = wcfCommunicationHelper;
            _wcfChannelWrapper = wcfChannelWrapper;
        }

        public Core.Communication.PluginInstanceState CreateService()
        {
            var wcfServerGuid = Guid.NewGuid();
            var wcfBasePath = _wcfCommunicationHelper.GetWcfPluginBasePath(wcfServerGuid);
            var disposable = _wcfChannelWrapper.CreateHost(GetServiceType(), GetContractType(),
                wcfBasePath, Core.Constants.Communication.WcfPluginInstanceObjectName);
            // Named pipes have no port, so a fixed 0 is stored; the address comes from the
            // Guid-based path instead.
            var portNumber = 0;
            return new Core.Communication.PluginInstanceState(wcfServerGuid, disposable, portNumber);
        }
    }
}
