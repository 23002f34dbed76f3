/*
 * Same remote shape as IAutoCadPluginInstance, but it executes a RevitCommand.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.RemoteObjects
{
	public interface IRevitPluginInstance
	{
		string Heartbeat();
		void Execute(Client.AutoCAD.Model.RevitCommand command);
	}
}
