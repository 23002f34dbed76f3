using Autodesk.AutoCAD.Runtime;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.Core.Contracts.Services;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.AutoCAD2016.From2016
{
	/// <summary>
	/// Class ToolCommands.
	/// </summary>
	public class ToolCommands
	{
		/// <summary>
		/// Shows the about window.
		/// </summary>
		[CommandMethod("rpAbout")]
		public void AboutWindow()
		{
			// Resolved on every call rather than kept in a field, because AutoCAD creates a
			// separate instance of this class per document for non-static command methods.
			var windowHandler = RapidPadServiceLocator.Instance.Resolve<IWindowHandler>();

			windowHandler.ShowAboutWindow();
		}

		/// <summary>
        /// Shows the settings window.
        /// </summary>
        [CommandMethod("rpSettings")]
        public void SettingsWindow()
        {
            var windowHandler = RapidPadServiceLocator.Instance.Resolve<IWindowHandler>();

            windowHandler.ShowSettingsWindow();
        }

        /// <summary>
        /// Shows the commands window.
        /// </summary>
        [CommandMethod("rpCommands")]
        public void CommandsWindow()
        {
            var windowHandler = RapidPadServiceLocator.Instance.Resolve<IWindowHandler>();

            windowHandler.ShowCommandsWindow();
        }

		/// <summary>
		/// Opens the support web page.
		/// </summary>
		[CommandMethod("rpHelp")]
		public void Help()
		{
			var webLinkHelper = RapidPadServiceLocator.Instance.Resolve<IWebLinkHelper>();

			// The address that opens is decided by the helper for WebLinkTypes.Support, not by
			// this command.
			webLinkHelper.Open(WebLinkTypes.Support);
		}
	}
}
