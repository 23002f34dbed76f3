/*
 * Creates a hosted plugin instance service over IPC. CreateService picks a new Guid, turns it into
 * an object name, and registers the service type from the base class on a channel. Registration
 * starts at PluginInstancePortNumber and moves up one port each time it reports a port conflict.
 * The resulting instance id, port and disposable go into a PluginInstanceState, and disposing that
 * disposable unregisters the channel.
 */
using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.Communication;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.Exceptions;
using System;

namespace Ixletro.Client.BootLoader.Communication.Legacy
{
    public class IpcPluginInstanceServiceFactory : BasePluginInstanceServiceFactory, IPluginInstanceServiceFactory
    {
        #region Fields
        private readonly IIpcCommunicationHelper _ipcCommunicationHelper;
        private readonly IIpcChannelWrapper _ipcChannelWrapper;
        #endregion

        #region Construction
        public IpcPluginInstanceServiceFactory(
            ICommunicationSettingsFactory communicationSettingsFactory,
            IPluginSettingsFactory pluginSettingsFactory,
            IIpcCommunicationHelper ipcCommunicationHelper,
            IIpcChannelWrapper ipcChannelWrapper)
            : base(pluginSettingsFactory, communicationSettingsFactory)
        {
            _ipcCommunicationHelper = ipcCommunicationHelper;
            _ipcChannelWrapper = ipcChannelWrapper;
        }
        #endregion

        #region IPluginInstanceServiceFactory Members
        public PluginInstanceState CreateService()
        {
            // A new Guid per call gives each instance its own object name.
            var instanceId = Guid.NewGuid();
            var instanceData = GetIpcService(instanceId);
            var portNumber = instanceData.PortNumber;
            var disposable = instanceData.Disposable;

            return new PluginInstanceState(instanceId, disposable, portNumber);
        }
        #endregion

        #region Methods
        private IpcPluginInstance GetIpcService(Guid instanceId)
        {
            var ipcService = new IpcPluginInstance();
            var objectName = _ipcCommunicationHelper.GetIpcObjectName(instanceId);
            return CreateIpcServiceChannel(objectName, ipcService);
        }

        /// <summary>
        /// Recursive retry: the same IpcPluginInstance carries the current port across attempts,
        /// and only CommunicationPortNumberException triggers another try.
        /// </summary>
        private IpcPluginInstance CreateIpcServiceChannel(string objectName, IpcPluginInstance instance)
        {
            try
            {
                instance.Disposable = _ipcChannelWrapper.RegisterServiceChannel(GetServiceType(), objectName, instance.PortNumber);                
                return instance;
            }
            catch (CommunicationPortNumberException)
            {
                // The check runs after a failure, so 9101 is the last port tried. Starting at
                // 9099, attempts go to 9099, 9100 and 9101, and then this exception is thrown; a
                // start above 9101 gets a single attempt.
                if (instance.PortNumber >= 9101)
                    throw new Exception("Reached PortNumber limit while trying to create AutoCadInstance Servers.");

                instance.PortNumber++;
                return CreateIpcServiceChannel(objectName, instance);
            }
        }
        #endregion

        #region Private Classes
        /// <summary>
        /// Mutable holder for the port being tried and the disposable from the successful
        /// registration.
        /// </summary>
        private class IpcPluginInstance
        {
            public int PortNumber { get; set; }
            public IDisposable Disposable { get; set; }

            public IpcPluginInstance()
            {
                PortNumber = Constants.Communication.PluginInstancePortNumber;
            }
        }
        #endregion
    }
}
