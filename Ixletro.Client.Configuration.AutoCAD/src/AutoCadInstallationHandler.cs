/*
 * Runs the AutoCAD part of setup. Install finds every AutoCAD instance through the instance parser
 * and hands each one to the installer. Uninstall passes straight to the uninstaller's
 * UninstallAll.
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
		private readonly AutoCadUninstaller _autoCadUninstaller;
		private readonly IAutoCadInstanceParser _autoCadInstanceParser;

		public AutoCadInstallationHandler(IAutoCadInstaller autoCadInstaller, ILogger<AutoCadInstallationHandler> logger, AutoCadUninstaller autoCadUninstaller, IAutoCadInstanceParser autoCadInstanceParser)
		{
			_autoCadInstaller = autoCadInstaller;
			_logger = logger;
			_autoCadUninstaller = autoCadUninstaller;
			_autoCadInstanceParser = autoCadInstanceParser;
		}

		public void Install()
		{
			_logger.Info("inside CustomAction InstallAutoCad.");

			var clientInstances = _autoCadInstanceParser.Parse();

			_logger.Info($"Found {clientInstances.Count} AutoCAD instances.");

			var itemCount = 0;
			foreach (var instance in clientInstances)
			{
				// itemCount only numbers the log lines, starting at 0.
				_logger.Info($"item {itemCount}, RegistryKey {instance.RegistryKey}");
				// The installer returns without writing anything while ShouldInstallClient is
				// false, so the flag is set on every parsed instance. Instances whose version is
				// not marked supported are still skipped inside the installer.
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
