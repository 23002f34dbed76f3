/*
 * Client-app side remote object. Each call resolves a service from RapidPadServiceLocator at call
 * time and forwards its arguments unchanged: registrations go to IPluginServerProxy and window
 * requests to IWindowProxy. Heartbeat returns the constant that ClientAppResolver compares
 * against, and the null lease keeps the object alive for the life of the process.
 */
namespace Ixletro.Client.BootLoader.Core.RemoteObjects
{
    using System;
    using System.Diagnostics.CodeAnalysis;
	using Ixletro.Core.Domain;
	using Contracts.Communication;
    using Contracts.RemoteObjects;
	using Client.Core.IoC;
	using Client.Core.Communication;
	using Client.Core.Contracts.BootLoader;

    [Serializable]
    public class ClientAppRemoteObject : MarshalByRefObject, IClientAppContract
    {
	    public virtual void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId,
		    CommandType commandType, PluginCommunicationType communicationType)
	    {
		    // Resolving on every call means the locator must already be set up when a remote call
		    // arrives.
		    var serverProxy = RapidPadServiceLocator.Instance.Resolve<IPluginServerProxy>();
		    serverProxy.RegisterInstance(portNumber, mainWindowHandle, instanceId, commandType,
			    communicationType);
	    }

	    public virtual void UnregisterInstance(Guid instanceId)
	    {
		    var serverProxy = RapidPadServiceLocator.Instance.Resolve<IPluginServerProxy>();
            serverProxy.UnregisterInstance(instanceId);
	    }

	    public virtual void ShowSettingsWindow(IntPtr mainWindowHandle)
	    {
		    var windowProxy = RapidPadServiceLocator.Instance.Resolve<IWindowProxy>();
            windowProxy.ShowSettingsWindow(mainWindowHandle);
	    }

	    public virtual void ShowAboutWindow(IntPtr mainWindowHandle)
	    {
		    var windowProxy = RapidPadServiceLocator.Instance.Resolve<IWindowProxy>();
            windowProxy.ShowAboutWindow(mainWindowHandle);
	    }

	    public virtual void ShowCommandsWindow(IntPtr mainWindowHandle)
	    {
		    var windowProxy = RapidPadServiceLocator.Instance.Resolve<IWindowProxy>();
            windowProxy.ShowCommandsWindow(mainWindowHandle);
	    }

	    public virtual string Heartbeat()
	    {
		    return Constants.Communication.ClientAppHeartbeat;
        }

        /// <summary>
        /// A null lease gives the object an unlimited lifetime under .NET Remoting, so plugin
        /// instances can reach it however long they stay idle.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "AutoCad MarshalByRef Initialization override.")]
        public override object InitializeLifetimeService()
        {
            return null;
        }
	}
}
