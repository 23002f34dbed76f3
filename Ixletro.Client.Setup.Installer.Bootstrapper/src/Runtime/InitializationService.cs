/*
 * Runs installer initialization on a background thread. It switches the progress view to an
 * indeterminate bar with a status text, asks BootLoaderInstaller for plugins, stores them in
 * InitializationStateHelper and then shows the install view. Installation later reads that stored
 * state to decide whether AutoCAD or Revit must be closed. Any exception is logged and handed to
 * ErrorHandler, which replaces the view with the error screen.
 */
using System;
using System.Threading;
using Ixletro.Client.Configuration.AutoCAD;
using Ixletro.Client.Setup.Installer.Bootstrapper.Contracts;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Initialization;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress;
using Ixletro.Client.Setup.Installer.Bootstrapper.UserControls;
using Ixletro.Client.Logging;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime
{
    public class InitializationService
    {
        private readonly BootLoaderInstaller _bootLoaderInstaller;
        private readonly InitializationStateHelper _initializationStateHelper;
        private readonly IProgressHelper _progressHelper;
        private readonly ErrorHandler _errorHandler;
        private readonly IViewManager _viewManager;
        private readonly ILogger _logger;
        private Thread _thread;

        public InitializationService(BootLoaderInstaller bootLoaderInstaller, InitializationStateHelper initializationStateHelper, IProgressHelper progressHelper, ErrorHandler errorHandler, IViewManager viewManager, ILogger logger)
        {
            _bootLoaderInstaller = bootLoaderInstaller;
            _initializationStateHelper = initializationStateHelper;
            _progressHelper = progressHelper;
            _errorHandler = errorHandler;
            _viewManager = viewManager;
            _logger = logger;
        }

        public void Initialize()
        {
            _thread = new Thread(InitializeInternal);
            // As a background thread it does not keep the process alive if the application exits
            // first.
            _thread.IsBackground = true;
            _thread.Start();
        }

        private void InitializeInternal()
        {
            try
            {
                _progressHelper.UpdateProgress();
                _progressHelper.UpdateProgress("Looking for supported apps...");

                var plugins = _bootLoaderInstaller.GetPlugins();
                // This must come before the install view is shown, because the install step reads
                // this state back through Get.
                _initializationStateHelper.Set(plugins);

                _viewManager.Show<InstallUserControl>();
            }
            catch (Exception ex)
            {
                _logger.Error("Exception occured during InitializeInternal", ex);
                _errorHandler.Handle(ex);
            }
        }
    }
}
