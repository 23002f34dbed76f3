/*
 * Generic plugin-instance remote contract; TCommand is contravariant, so it is used only as input.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.RemoteObjects
{
	public interface IPluginInstanceContract<in TCommand>
	{
		string Heartbeat();
		void Execute(TCommand command);
	}
}
