/*
 * Plugin-side caller of the client app; Initialize runs before each connection attempt.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.Communication
{
    using RemoteObjects;

    public interface IClientAppClientProxy : IClientAppContract
	{
		void Initialize();
	}
}
