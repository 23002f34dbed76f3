/*
 * Tells the shared communication code which WCF service class and contract to host for each role:
 * the client application, a Revit instance and an AutoCAD instance. It also marks the transport as
 * PluginCommunicationType.Wcf. Each pair matches the serviceType and contractType arguments of
 * IWcfChannelWrapper.CreateHost.
 */
using System;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;
using Ixletro.Client.BootLoader.Communication.Modern.RemoteObjects;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using PluginCommunicationType = Ixletro.Client.Core.Communication.PluginCommunicationType;

namespace Ixletro.Client.BootLoader.Communication.Modern
{
    public class WcfCommunicationSettingsFactory: ICommunicationSettingsFactory
    {
        public Type ClientAppServiceType => typeof(WcfClientAppRemoteObject);
        public Type ClientAppContractType => typeof(IWcfClientAppContract);

        public Type RevitInstanceServiceType => typeof(WcfRevitInstanceRemoteObject);
        public Type RevitInstanceContractType => typeof(IWcfRevitPluginInstance);

        public Type AutoCadInstanceServiceType => typeof(WcfAutoCadInstanceRemoteObject);
        public Type AutoCadInstanceContractType => typeof(IWcfAutoCadPluginInstance);

        public PluginCommunicationType CommunicationType => PluginCommunicationType.Wcf;
    }
}
