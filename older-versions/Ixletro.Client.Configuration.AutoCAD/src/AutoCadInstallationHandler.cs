/*
 * Installs and removes the AutoCAD integration. Install asks the instance parser for every AutoCAD
 * registry instance, flags each one for installation and passes it to the installer, which still
 * skips unsupported versions. Uninstall hands all of its work to AutoCadUninstaller.
 */
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Instance;
using Ixletro.Client.Logging;

namespace Ixletro.Client.Configuration.AutoCAD
{
    public class AutoCadInstallationHandler
    {
        private readonly IAutoCadInstaller _autoCadInstaller;
        private readonly ILogger<AutoCadInstallationHandler> _logger;
        private readonly IAutoCadInstanceParser _autoCadInstanceParser;
        private readonly AutoCadUninstaller _autoCadUninstaller;

        public AutoCadInstallationHandler(IAutoCadInstaller autoCadInstaller, ILogger<AutoCadInstallationHandler> logger, AutoCadUninstaller autoCadUninstaller, IAutoCadInstanceParser autoCadInstanceParser)
        {
            _autoCadInstaller = autoCadInstaller;
            _logger = logger;
            _autoCadInstanceParser = autoCadInstanceParser;
            _autoCadUninstaller = autoCadUninstaller;
        }


        public void Install()
        {
            _logger.Info("inside CustomAction InstallAutoCad.");

            var clientInstances = _autoCadInstanceParser.Parse();
            _logger.Info($"Found {clientInstances.Count} AutoCAD instances.");

            var itemCount = 0;
            foreach (var instance in clientInstances)
            {
                _logger.Info($"item {itemCount}, RegistryKey {instance.RegistryKey}");
                // The installer returns without writing anything unless this flag is true, so
                // every parsed instance is opted in here; the version support check still happens
                // inside the installer.
                instance.ShouldInstallClient = true;
                _autoCadInstaller.Install(instance);
                itemCount++;
            }
        }

        public void Uninstall()
        {
            _logger.Info("inside CustomAction UninstallAutoCad.");
            _autoCadUninstaller.UninstallAll();
        }
    }
}
