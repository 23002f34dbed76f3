/*
 * Client-side proxy for the client app's remote contract over IPC. Initialize connects once to the
 * fixed client app port and object name and stores the proxy in a static field, so every instance
 * of this class shares one connection. Each contract method runs through ExecuteInTryCatch. That
 * method fails fast with ServiceNotAvailableException before Initialize has succeeded. On any
 * RemotingException it clears the shared proxy and rethrows as ServiceNotAvailableException. After
 * such a failure all calls keep failing until Initialize is called again.
 */
using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.Contracts.RemoteObjects;
using Ixletro.Client.BootLoader.Core.Exceptions;
using Ixletro.Client.Core.Communication;
using Ixletro.Core.Domain;
using System;
using System.Runtime.Remoting;

namespace Ixletro.Client.BootLoader.Communication.Legacy
{
    public class IpcClientAppClientProxy : IClientAppClientProxy
    {
        #region Fields
        private readonly IIpcChannelWrapper _ipcChannelWrapper;
        /// <summary>
        /// Static, so it survives the per-dependency lifetime the module gives this class; null
        /// means not connected.
        /// </summary>
        private static IClientAppContract _clientAppContract;
        #endregion

        #region Construction
        public IpcClientAppClientProxy(IIpcChannelWrapper ipcChannelWrapper)
        {
            _ipcChannelWrapper = ipcChannelWrapper;
        }
        #endregion

        public void Initialize()
        {
            // Skips reconnecting while a proxy is held; a stale proxy is dropped only when a call
            // through it throws a RemotingException.
            if (_clientAppContract == null)
            {
                const int portNumber = Constants.Communication.ClientAppPortNumber;
                const string objectName = Constants.Communication.ClientAppIpcObjectName;
                var connectionString = _ipcChannelWrapper.GetServiceUrl(portNumber, objectName);
                _clientAppContract = _ipcChannelWrapper.RegisterClientChannel<IClientAppContract>(connectionString, portNumber);
            }
        }

        #region IClientAppContract Members
        public void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType commandType, PluginCommunicationType communicationType)
        {
            ExecuteInTryCatch(() => _clientAppContract.RegisterInstance(portNumber, mainWindowHandle, instanceId, commandType, communicationType));
        }

        public void UnregisterInstance(Guid instanceId)
        {
            ExecuteInTryCatch(() => _clientAppContract.UnregisterInstance(instanceId));
        }

        public void ShowSettingsWindow(IntPtr mainWindowHandle)
        {
            ExecuteInTryCatch(() => _clientAppContract.ShowSettingsWindow(mainWindowHandle));
        }

        public void ShowAboutWindow(IntPtr mainWindowHandle)
        {
            ExecuteInTryCatch(() => _clientAppContract.ShowAboutWindow(mainWindowHandle));
        }

        public void ShowCommandsWindow(IntPtr mainWindowHandle)
        {
            ExecuteInTryCatch(() => _clientAppContract.ShowCommandsWindow(mainWindowHandle));
        }

        public string Heartbeat()
        {
            return ExecuteInTryCatch(() => _clientAppContract.Heartbeat());
        }
        #endregion

        #region Methods
        private string ExecuteInTryCatch(Core.Func<string> func)
        {
            ValidateService();

            try
            {
                return func();
            }
            catch (RemotingException ex)
            {
                // Clearing the shared proxy makes the next Initialize call connect again instead
                // of reusing a broken one.
                _clientAppContract = null;
                throw new ServiceNotAvailableException("Inside IpcClientAppClientProxy", ex);
            }
        }

        private void ExecuteInTryCatch(Core.Action action)
        {
            ValidateService();

            try
            {
                action();
            }
            catch (RemotingException ex)
            {
                _clientAppContract = null;
                throw new ServiceNotAvailableException("Inside IpcClientAppClientProxy", ex);
            }
        }

        /// <summary>
        /// Null here means either Initialize was never called or an earlier call failed with a
        /// RemotingException.
        /// </summary>
        private void ValidateService()
        {
            if (_clientAppContract == null)
            {
                throw new ServiceNotAvailableException("Inside ValidateService, service not ready");
            }
        }
        #endregion
    }
}
