/*
 * Remote contract the client app exposes: register and unregister plugin instances, open windows
 * for a given window handle, and answer a heartbeat that ClientAppResolver compares with
 * Constants.Communication.ClientAppHeartbeat.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.RemoteObjects
{
    using System;
	using Ixletro.Core.Domain;
	using Client.Core.Communication;
	
    public interface IClientAppContract
    {
		void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType commandType, PluginCommunicationType communicationType);
        void UnregisterInstance(Guid instanceId);
        void ShowSettingsWindow(IntPtr mainWindowHandle);
        void ShowAboutWindow(IntPtr mainWindowHandle);
        void ShowCommandsWindow(IntPtr mainWindowHandle);
        string Heartbeat();
    }
}
