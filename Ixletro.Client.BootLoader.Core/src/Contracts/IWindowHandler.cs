/*
 * Asks the client app to open its about, settings or commands window.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts
{
	public interface IWindowHandler
	{
		void ShowAboutWindow();
		void ShowSettingsWindow();
		void ShowCommandsWindow();
	}
}
