/*
 * Thin facade over the two services: Initialize starts plugin discovery and StartInstall starts
 * the install, each on its own background thread. StartInstall depends on the plugin state that
 * initialization stores.
 */
using Ixletro.Client.Configuration.AutoCAD;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.DotNet;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime
{
    public class InstallHandler
    {
        private readonly InitializationService _initializationService;
        private readonly InstallationService _installationService;

        public InstallHandler(InitializationService initializationService, InstallationService installationService)
        {
            _initializationService = initializationService;
            _installationService = installationService;
        }

        /// <summary>
        /// Returns at once while the work continues in the background.
        /// </summary>
        public void Initialize()
        {
            _initializationService.Initialize();
        }

        public void StartInstall()
        {
            _installationService.StartInstall();
        }

    
    }
}
