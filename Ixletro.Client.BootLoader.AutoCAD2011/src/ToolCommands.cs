/*
 * Defines four AutoCAD commands that each resolve a service from the global service locator on
 * every call and open the about, settings or commands window, or the help link.
 */
using Autodesk.AutoCAD.Runtime;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.Core.Contracts.Services;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.AutoCAD
{
	public class ToolCommands
	{
		[CommandMethod("rpAbout")]
		public void AboutWindow()
		{
			var windowHandler = RapidPadServiceLocator.Instance.Resolve<IWindowHandler>();
			windowHandler.ShowAboutWindow();
		}

        [CommandMethod("rpSettings")]
		public void SettingsWindow()
		{
			var windowHandler = RapidPadServiceLocator.Instance.Resolve<IWindowHandler>();
			windowHandler.ShowSettingsWindow();
		}

        [CommandMethod("rpCommands")]
		public void CommandsWindow()
		{
			var windowHandler = RapidPadServiceLocator.Instance.Resolve<IWindowHandler>();
			windowHandler.ShowCommandsWindow();
		}

        /// <summary>
        /// Unlike the window commands, help goes through the web link helper rather than
        /// IWindowHandler.
        /// </summary>
        [CommandMethod("rpHelp")]
		public void Help()
		{
			var helper = RapidPadServiceLocator.Instance.Resolve<IWebLinkHelper>();
			helper.Open(WebLinkTypes.Help);
		}
	}
}
