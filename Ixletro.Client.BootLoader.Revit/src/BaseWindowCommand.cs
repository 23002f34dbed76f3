/*
 * Base for the ribbon commands that open a window. When Revit calls Execute, it hands the resolved
 * window handler to the subclass's ShowWindow. Any exception becomes a logged error and a Failed
 * result instead of reaching Revit.
 */
namespace Ixletro.Client.BootLoader.Revit
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    using Ixletro.Client.BootLoader.Core.Contracts;
    using Ixletro.Client.Core.IoC;
    using Ixletro.Client.Logging;

    using ILogger = Logging.ILogger;

    public abstract class BaseWindowCommand : IExternalCommand
    {
        private readonly ILogger _logger;
        private readonly IWindowHandler _windowHandler;

        /// <summary>
        /// Resolves the logger and window handler from the service locator, so it works only after
        /// OnStartup has initialized that locator.
        /// </summary>
        protected BaseWindowCommand()
            : this(RapidPadServiceLocator.Instance.Resolve<ILogger>(), RapidPadServiceLocator.Instance.Resolve<IWindowHandler>())
        {
        }

        protected BaseWindowCommand(ILogger logger, IWindowHandler windowHandler)
        {
            _logger = logger;
            _windowHandler = windowHandler;
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                ShowWindow(_windowHandler);
                return Result.Succeeded;
            }
            catch (System.Exception e)
            {
                _logger.Error("Error occured while trying to show Window.", e);
                return Result.Failed;
            }
        }

        protected abstract void ShowWindow(IWindowHandler windowHandler);
    }
}
