/*
 * Receives the instance registrations that ClientAppRemoteObject forwards unchanged, keyed by
 * instance id for later unregistering.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.Communication
{
	using System;
	using Client.Core.Communication;
	using Ixletro.Core.Domain;

	public interface IPluginServerProxy
	{
		void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType type, PluginCommunicationType communicationType);
		void UnregisterInstance(Guid instanceId);
	}
}
