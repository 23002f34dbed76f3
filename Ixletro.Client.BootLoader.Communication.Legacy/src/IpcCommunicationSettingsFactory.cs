/*
 * Supplies the IPC type settings for the client app and for each of two plugin instance kinds.
 * Each has a service type, the remote object class hosted in the server, and a contract type, the
 * interface clients connect through. The communication type is always Ipc.
 */
using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.RemoteObjects;
using Ixletro.Client.Core.Communication;
using Ixletro.Client.Core.IoC;
using System;

namespace Ixletro.Client.BootLoader.Communication.Legacy
{
    public class IpcCommunicationSettingsFactory : ICommunicationSettingsFactory
    {
        #region Properties
        public Type ClientAppServiceType
        {
            get { return typeof(ClientAppRemoteObject); }
        }

        public Type RevitInstanceServiceType
        {
            get { return typeof(RevitInstanceRemoteObject); }
        }

        public Type AutoCadInstanceServiceType
        {
            get { return typeof(AutoCadInstanceRemoteObject); }
        }

        /// <summary>
        /// Contract types are the interfaces used for proxy creation, as in
        /// RegisterClientChannel&lt;IClientAppContract&gt; in the client app proxy.
        /// </summary>
        public Type ClientAppContractType
        {
            get { return typeof(Core.Contracts.RemoteObjects.IClientAppContract); }
        }

        public Type RevitInstanceContractType
        {
            get { return typeof(Core.Contracts.RemoteObjects.IRevitPluginInstance); }
        }

        public Type AutoCadInstanceContractType
        {
            get { return typeof(Core.Contracts.RemoteObjects.IAutoCadPluginInstance); }
        }

        public PluginCommunicationType CommunicationType
        {
            get { return PluginCommunicationType.Ipc; }
        }
        #endregion
    }
}
