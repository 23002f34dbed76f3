/*
 * Logs a failure and switches the installer to the error screen; the two overloads differ only in
 * what they log. The view manager is resolved from the service locator on each call rather than
 * injected.
 */
using System;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Setup.Installer.Bootstrapper.Contracts;
using Ixletro.Client.Setup.Installer.Bootstrapper.UserControls;
using Ixletro.Client.Logging;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress
{
    public class ErrorHandler
    {
        private readonly ILogger _logger;

        public ErrorHandler(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The message is only logged; the error view never receives it.
        /// </summary>
        public void Handle(string message)
        {
            _logger.Error("Handling error. Message: '" + message + "'");
            var viewManager = RapidPadServiceLocator.Instance.Resolve<IViewManager>();
            viewManager.Show<ErrorNotificationUserControl>();
        }

        public void Handle(Exception ex = null)
        {
            _logger.Error("Handling exception...", ex);
            var viewManager = RapidPadServiceLocator.Instance.Resolve<IViewManager>();
            viewManager.Show<ErrorNotificationUserControl>();
        }
    }
}
