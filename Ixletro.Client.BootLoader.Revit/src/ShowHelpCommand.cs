/*
 * Ribbon command for the Help button. Unlike the window commands, it opens the help web link
 * through IWebLinkHelper. Any exception is logged and the command returns Failed instead of
 * letting the exception reach Revit.
 */
namespace Ixletro.Client.BootLoader.Revit
{
    using System;

    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    using Ixletro.Client.Core.Contracts.Services;
    using Ixletro.Client.Core.IoC;
    using Ixletro.Client.Logging;

    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ShowHelpCommand : IExternalCommand
    {
        private readonly IWebLinkHelper _webLinkHelper;
        private readonly ILogger _logger;

        /// <summary>
        /// Revit creates the command through this constructor, which resolves its services from the
        /// service locator set up in OnStartup.
        /// </summary>
        public ShowHelpCommand()
            : this(RapidPadServiceLocator.Instance.Resolve<IWebLinkHelper>(), RapidPadServiceLocator.Instance.Resolve<ILogger>())
        {
        }

        public ShowHelpCommand(IWebLinkHelper webLinkHelper, ILogger logger)
        {
            _webLinkHelper = webLinkHelper;
            _logger = logger;
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                _webLinkHelper.Open(WebLinkTypes.Help);
                return Result.Succeeded;
            }
            catch (System.Exception e)
            {
                _logger.Error("Error occured while trying to show Window.", e);
                return Result.Failed;
            }
        }
    }
}
