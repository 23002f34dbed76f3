namespace Ixletro.Client.BootLoader.Core.Communication.Ipc
{
	/// <summary>
	/// A registered IPC channel, handed back to the channel wrapper to unregister it.
	/// </summary>
	public interface IIpcChannel
	{
	}
}
