/*
 * Client side of the client-application contract. It forwards each call over the named pipe and
 * turns communication failures into ServiceNotAvailableException. Initialize must run first: it
 * builds the channel from the helper's client-app base path and the client-app object name. While
 * the channel is null, every call fails in ValidateService. When a call throws
 * CommunicationException, the channel is dropped, so the next Initialize creates a fresh one.
 * Other exceptions pass through and leave the channel in place.
 */
using System;
using System.ServiceModel;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;
using Ixletro.Client.BootLoader.Core.Exceptions;
using Ixletro.Client.Core.Communication;
using Ixletro.Core.Domain;
using IClientAppClientProxy = Ixletro.Client.BootLoader.Core.Contracts.Communication.IClientAppClientProxy;

namespace Ixletro.Client.BootLoader.Communication.Modern
{
    public class WcfClientAppClientProxy : IClientAppClientProxy
    {
        private readonly IWcfChannelWrapper _wcfChannelWrapper;
        private readonly IWcfCommunicationHelper _wcfCommunicationHelper;
        /// <summary>
        /// The field is static, so all proxy instances share one channel. Initialize on any of them
        /// connects all of them, and a communication failure in one disconnects all of them.
        /// </summary>
        private static IWcfClientAppContract _wcfClientAppContract;

        public WcfClientAppClientProxy(IWcfChannelWrapper wcfChannelWrapper, IWcfCommunicationHelper wcfCommunicationHelper)
        {
            _wcfChannelWrapper = wcfChannelWrapper;
            _wcfCommunicationHelper = wcfCommunicationHelper;
        }

        public void Initialize()
        {
            // If a channel already exists, it is kept instead of building a second one.
            if (_wcfClientAppContract != null)
                return;
            var wcfBasePath = _wcfCommunicationHelper.GetWcfClientAppBasePath();
            _wcfClientAppContract = _wcfChannelWrapper.CreateClient<IWcfClientAppContract>(wcfBasePath, Core.Constants.Communication.WcfClientAppObjectName);
        }

        public void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType commandType, PluginCommunicationType communicationType)
        {
            ExecuteInTryCatch(() =>
                _wcfClientAppContract.RegisterInstance(portNumber, mainWindowHandle, instanceId, commandType, communicationType));
        }

        public void UnregisterInstance(Guid instanceId)
        {
            ExecuteInTryCatch(() =>
                _wcfClientAppContract.UnregisterInstance(instanceId));
        }

        public void ShowSettingsWindow(IntPtr mainWindowHandle)
        {
            ExecuteInTryCatch(() => _wcfClientAppContract.ShowSettingsWindow(mainWindowHandle));
        }

        public void ShowAboutWindow(IntPtr mainWindowHandle)
        {
            ExecuteInTryCatch(() => _wcfClientAppContract.ShowAboutWindow(mainWindowHandle));
        }

        public void ShowCommandsWindow(IntPtr mainWindowHandle)
        {
            ExecuteInTryCatch(() => _wcfClientAppContract.ShowCommandsWindow(mainWindowHandle));
        }

        public string Heartbeat()
        {
            return ExecuteInTryCatch(() => _wcfClientAppContract.Heartbeat());
        }

        /// <summary>
        /// Wraps a call the same way as the Action overload below, but returns the call's result;
        /// Heartbeat uses this overload.
        /// </summary>
        private string ExecuteInTryCatch(Func<string> func)
        {
            ValidateService();
            try
            {
                return func.Invoke();
            }
            catch (CommunicationException ex)
            {
                // Clearing the channel lets a later Initialize reconnect; until then, every call
                // fails in ValidateService.
                _wcfClientAppContract = null;
                throw new ServiceNotAvailableException($"Inside {nameof(WcfClientAppClientProxy)}", ex);
            }
        }

        private void ExecuteInTryCatch(Action action)
        {
            ValidateService();
            try
            {
                action.Invoke();
            }
            catch (CommunicationException ex)
            {
                _wcfClientAppContract = null;
                throw new ServiceNotAvailableException($"Inside {nameof(WcfClientAppClientProxy)}", ex);
            }
        }
        /// <summary>
        /// Throws when Initialize never ran or when the last call lost the connection.
        /// </summary>
        private void ValidateService()
        {
            if (_wcfClientAppContract == null)
                throw new ServiceNotAvailableException($"Inside {nameof(ValidateService)}, service not ready");
        }
    }
}
