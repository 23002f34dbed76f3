/*
 * Wraps Windows Installer calls for the bootstrapper. Initialize turns off the built-in UI and
 * sends the listed message types to a callback that logs each one and passes action-start text to
 * the progress helper. Install and uninstall call the Installer API directly, and
 * IsRapidPadInstalled checks every installed product against the fixed product code. Messages
 * reach the callback only after Initialize has registered it.
 */
using System;
using Ixletro.Client.Logging;
using Ixletro.Client.Setup.Installer.Bootstrapper.Contracts;
using Microsoft.Deployment.WindowsInstaller;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Installation
{
    using Installer = Microsoft.Deployment.WindowsInstaller.Installer;

    public class MsiHelper
    {
        public const string RapidPadProductCode = "{F8AF82F9-BEA2-4BDE-9AE2-7737CD05E55F}";

        private readonly ILogger _logger;
        private readonly IProgressHelper _progressHelper;

        public MsiHelper(ILogger logger, IProgressHelper progressHelper)
        {
            _logger = logger;
            _progressHelper = progressHelper;
        }

        public void Initialize()
        {
            // With a silent internal UI, Windows Installer shows no dialogs of its own; the
            // external handler registered next receives the messages instead.
            Installer.SetInternalUI(InstallUIOptions.Silent);
            Installer.SetExternalUI(
                MsiStatusUpdateCallback,
                InstallLogModes.FatalExit |
                InstallLogModes.Error |
                InstallLogModes.Warning |
                InstallLogModes.Info |
                InstallLogModes.FilesInUse |
                InstallLogModes.ResolveSource |
                InstallLogModes.OutOfDiskSpace |
                InstallLogModes.ActionStart |
                InstallLogModes.ActionData |
                InstallLogModes.Progress |
                InstallLogModes.CommonData |
                InstallLogModes.Initialize |
                InstallLogModes.Terminate);
        }

        public void InstallProduct(string installerLocation, string parameters)
        {
            Installer.InstallProduct(installerLocation, parameters);
        }

        public void UninstallProduct(string productCode)
        {
            // Setting the product to InstallState.Absent uninstalls it; the empty command line
            // adds no extra property settings.
            Installer.ConfigureProduct(productCode,
                (int)InstallLogModes.None,
                InstallState.Absent,
                string.Empty);
        }

        public bool IsRapidPadInstalled()
        {
            _logger.Info("Looking for RapidPad Product Code {F8AF82F9-BEA2-4BDE-9AE2-7737CD05E55F}");
            ProductInstallation rapidPadInstallation = null;

            // The loop keeps going after a match so that every installed product is logged; the
            // comparison ignores case, so a lowercase form of the code still matches.
            foreach (var productInstallation in ProductInstallation.AllProducts)
            {
                _logger.Info(string.Format("Installed '{0}', ProductCode: {1}, ProductId: {2}", productInstallation.ProductName, productInstallation.ProductCode, productInstallation.ProductId));

                if (productInstallation.ProductCode.Equals(RapidPadProductCode, StringComparison.InvariantCultureIgnoreCase))
                    rapidPadInstallation = productInstallation;
            }

            if (rapidPadInstallation == null)
            {
                _logger.Info("RapidPad is not installed.");
                return false;
            }

            _logger.Info("RapidPad is installed.");
            return true;
        }

        private MessageResult MsiStatusUpdateCallback(
            InstallMessage messageType,
            string message,
            MessageButtons buttons,
            MessageIcon icon,
            MessageDefaultButton defaultButton)
        {
            _logger.Info(string.Format("MSI: {0}, {1}", messageType, message));

            if (messageType == InstallMessage.ActionStart)
                _progressHelper.UpdateProgress(message);

            // Every message, including errors and files-in-use, is answered with OK, so no prompt
            // waits for a user.
            return MessageResult.OK;
        }
    }
}
