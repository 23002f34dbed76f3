using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Core;
using System;

namespace Ixletro.Client.BootLoader.Communication.Legacy
{
    public class IpcCommunicationHelper : IIpcCommunicationHelper
    {
        #region Fields
        private readonly IIpcChannelWrapper _ipcChannelWrapper;
        #endregion

        #region Construction
        public IpcCommunicationHelper(IIpcChannelWrapper ipcChannelWrapper)
        {
            _ipcChannelWrapper = ipcChannelWrapper;
        }
        #endregion

        #region IIpcCommunicationHelper Members
        public string GetIpcPluginInstanceUrl(int portNumber, Guid instanceId)
        {
            return _ipcChannelWrapper.GetServiceUrl(portNumber, GetIpcObjectName(instanceId));
        }

        /// <summary>
        /// Formats PluginInstanceIpcFormat with the instance id as argument 0, so each plugin
        /// instance is published under its own object name. GetIpcPluginInstanceUrl adds the port.
        /// </summary>
        public string GetIpcObjectName(Guid instanceId)
        {
            return string.Format(Constants.Communication.PluginInstanceIpcFormat, instanceId);
        }
        #endregion
    }
}
