/*
 * Server side of the client-application contract, reached over the named pipe. Each operation
 * resolves its collaborator from RapidPadServiceLocator at call time and forwards the arguments
 * unchanged. Registration calls go to IPluginServerProxy, window requests go to IWindowProxy, and
 * Heartbeat answers with a fixed constant. WCF creates this class itself, so it takes no
 * constructor arguments and fetches its dependencies from the locator.
 */
using System;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.Contracts.RemoteObjects;
using Ixletro.Client.Core.IoC;
using Ixletro.Core.Domain;
using PluginCommunicationType = Ixletro.Client.Core.Communication.PluginCommunicationType;

namespace Ixletro.Client.BootLoader.Communication.Modern.RemoteObjects
{
    public class WcfClientAppRemoteObject : IWcfClientAppContract
    {
        public void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType commandType, PluginCommunicationType communicationType)
        {
            // The proxy is resolved on every request rather than stored, so each call uses
            // whatever the locator currently provides.
            var pluginServerProxy = RapidPadServiceLocator.Instance.Resolve<IPluginServerProxy>();
            pluginServerProxy.RegisterInstance(portNumber, mainWindowHandle, instanceId, commandType, communicationType);
        }

        public void UnregisterInstance(Guid instanceId)
        {
            var pluginServerProxy = RapidPadServiceLocator.Instance.Resolve<IPluginServerProxy>();
            pluginServerProxy.UnregisterInstance(instanceId);
        }

        public void ShowSettingsWindow(IntPtr mainWindowHandle)
        {
            // The handle arrives as a raw IntPtr from the calling process; it only identifies a
            // window on this machine.
            var windowProxy = RapidPadServiceLocator.Instance.Resolve<Client.Core.Contracts.BootLoader.IWindowProxy>();
            windowProxy.ShowSettingsWindow(mainWindowHandle);
        }

        public void ShowAboutWindow(IntPtr mainWindowHandle)
        {
            var windowProxy = RapidPadServiceLocator.Instance.Resolve<Client.Core.Contracts.BootLoader.IWindowProxy>();
            windowProxy.ShowAboutWindow(mainWindowHandle);
        }

        public void ShowCommandsWindow(IntPtr mainWindowHandle)
        {
            var windowProxy = RapidPadServiceLocator.Instance.Resolve<Client.Core.Contracts.BootLoader.IWindowProxy>();
            windowProxy.ShowCommandsWindow(mainWindowHandle);
        }

        public string Heartbeat()
        {
            // ClientAppResolver counts the link as alive only when this reply equals
            // Constants.Communication.ClientAppHeartbeat.
            return Core.Constants.Communication.ClientAppHeartbeat;
        }
    }
}
