/*
 * Registers the four AutoCAD commands that the RapidPad CUI macros call: rpAbout, rpSettings and
 * rpCommands open windows through IWindowHandler, and rpHelp opens the AutoCAD help link through
 * IWebLinkHelper. Each command resolves its service from the service locator when run.
 */
using Autodesk.AutoCAD.Runtime;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.Core.Configuration;
using Ixletro.Client.Core.Contracts.Services;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    #region ToolCommands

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

        [CommandMethod("rpHelp")]
        public void Help()
        {
            var webLinkHelper = RapidPadServiceLocator.Instance.Resolve<IWebLinkHelper>();
            webLinkHelper.Open(WebLinkTypes.AutoCad);
        }
    }

    #endregion
}
