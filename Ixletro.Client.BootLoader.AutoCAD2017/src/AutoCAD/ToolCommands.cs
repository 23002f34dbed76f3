/*
 * Defines the four command-line commands that the menu macros and ribbon buttons run: rpAbout,
 * rpSettings, rpCommands and rpHelp. Each resolves its window or link service from
 * RapidPadServiceLocator at call time, so the locator must be set up before any of them runs.
 */
using System.Drawing.Imaging;
using Autodesk.AutoCAD.Runtime;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.Core.Contracts.Services;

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
		/// Opens the help web link instead of showing a window.
		/// </summary>
		[CommandMethod("rpHelp")]
		public void Help()
		{
			var webLinkHelper = RapidPadServiceLocator.Instance.Resolve<IWebLinkHelper>();
			webLinkHelper.Open(WebLinkTypes.Help);
		}
	}
}
