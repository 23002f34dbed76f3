/*
 * Runs the install on a background thread. It first checks that AutoCAD and Revit are closed
 * whenever plugins are already installed, then initializes MsiHelper and hands over to
 * DotNetVersionHandler. The DotNetInstallationDone event then drives the remaining steps in a
 * fixed order: kill RapidPad, reinstall the MSI, grant Users rights on the system configuration
 * folder, copy the access token, warn about running host apps, launch RapidPad and end the
 * process. Dialogs are shown through UiDispatcher.RunOnUiThread and progress goes through
 * IProgressHelper. A cancelled check returns to the install view instead of the error screen.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ixletro.Client.Core.Configuration;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;
using Ixletro.Client.Setup.Installer.Bootstrapper.Contracts;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.DotNet;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Initialization;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Installation;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress;
using Ixletro.Client.Setup.Installer.Bootstrapper.UserControls;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime
{
    public class InstallationService
    {
        /// <summary>
        /// The MSI is looked up next to the bootstrapper, in the AppDomain base directory.
        /// </summary>
        private const string MsiFilename = "Ixletro.Client.Setup.Installer.msi";

        private readonly IProgressHelper _progressHelper;
        private readonly DotNetVersionHandler _dotNetVersionHandler;
        private readonly ErrorHandler _errorHandler;
        private readonly AppHelper _appHelper;
        private readonly MsiHelper _msiHelper;
        private readonly UiDispatcher _uiDispatcher;
        private readonly IViewManager _viewManager;
        private readonly InitializationStateHelper _initializationStateHelper;
        private readonly ILogger _logger;
        private Thread _thread;

        public InstallationService(IProgressHelper progressHelper, DotNetVersionHandler dotNetVersionHandler, ErrorHandler errorHandler, AppHelper appHelper, MsiHelper msiHelper, UiDispatcher uiDispatcher, IViewManager viewManager, InitializationStateHelper initializationStateHelper, ILogger logger)
        {
            _progressHelper = progressHelper;
            _dotNetVersionHandler = dotNetVersionHandler;
            _errorHandler = errorHandler;
            _appHelper = appHelper;
            _msiHelper = msiHelper;
            _uiDispatcher = uiDispatcher;
            _viewManager = viewManager;
            _initializationStateHelper = initializationStateHelper;
            _logger = logger;
        }

        public void StartInstall()
        {
            // The text is set before UpdateProgress() switches the bar to marquee; that overload
            // leaves the text unchanged.
            _progressHelper.UpdateProgress("Starting installation...");
            _progressHelper.UpdateProgress();

            _thread = new Thread(DoInstallInternal);
            _thread.IsBackground = true;
            _thread.Start();
        }

        private void DoInstallInternal()
        {
            try
            {
                _logger.Info("inside DoInstallInternal");
                // A false result means the user cancelled the close-apps prompt, so the install
                // view is shown again and they can start over without reaching the error screen.
                if (!ValidateInstallationState())
                {
                    _logger.Info("Showing Installation view...");
                    _viewManager.Show<InstallUserControl>();
                    return;
                }

                _msiHelper.Initialize();
                // The handler is attached before Run so it is in place even if Run raises the
                // event before returning.
                _dotNetVersionHandler.DotNetInstallationDone += DotNetVersionHandlerOnDotNetInstallationDone;
                _dotNetVersionHandler.Run();
            }
            catch (Exception ex)
            {
                _logger.Error("Exception occured in DoInstallInternal", ex);
                _errorHandler.Handle(ex);
            }
        }

        private bool ValidateInstallationState()
        {
            _logger.Info("Validating plugin state...");
            var installationState = _initializationStateHelper.Get();
            // The close check applies only when some plugin is already installed; on a first
            // install the host apps may stay open.
            var appsMustBeClosed = installationState.AnyPluginsAlreadyInstalled && (_appHelper.IsAutoCadRunning() || _appHelper.IsRevitRunning());

            if (appsMustBeClosed)
            {
                _logger.Info("AutoCAD/Revit are running.");
                // Retry re-runs the whole check recursively, so the prompt repeats until both apps
                // are closed or the user cancels.
                var retry = DoesUserWantToRetryInstallation();
                if (retry)
                {
                    return ValidateInstallationState();
                }
                else
                {
                    _logger.Info("User decided to cancel.");
                    return false;
                }
            }

            _logger.Info("AutoCAD/Revit not running.");
            return true;
        }

        private bool DoesUserWantToRetryInstallation()
        {
            // The lambda writes this captured variable on the UI thread. The method returns
            // whatever the variable holds once RunOnUiThread returns, which is false if no answer
            // was recorded.
            var returnValue = false;
            _uiDispatcher.RunOnUiThread(() =>
            {
                string message =
                "AutoCAD and/or Revit appear to be running. In order to continue installation they need to be closed. Once closed click Retry.";

                var result = MessageBox.Show(message, "RapidPad", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                returnValue = result == DialogResult.Retry;

                _logger.Info(string.Format("User response is: {0}", result));
            });

            return returnValue;
        }
        
        private void DotNetVersionHandlerOnDotNetInstallationDone(object sender, EventArgs eventArgs)
        {
            // RapidPad is killed before its install is touched. The following steps run strictly
            // in order, and none of them catches its own exceptions.
            _appHelper.KillRapidPad();
            StartRapidPadInstall();
            SetupAccessForProgramDataFolder();
            CopyAccessToken();
            VerifyPluginState();
            LaunchRapidPadAndExit();
        }

        private void StartRapidPadInstall()
        {
            // An existing RapidPad is uninstalled by its product code before the new MSI is
            // installed.
            if (_msiHelper.IsRapidPadInstalled())
            {
                _logger.Info("Uninstalling RapidPad.");
                _msiHelper.UninstallProduct(MsiHelper.RapidPadProductCode);
            }

            _logger.Info("Starting RapidPad installation.");
            var msiPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MsiFilename);

            // MSI public properties, passed to InstallProduct as space-separated NAME=value pairs.
            string parameters = "ACTION=INSTALL START_WITH_WINDOWS=1 AUTOCADSUPPORT=1";

            _logger.Info("Launching RapidPad installer with parameters '" + parameters + "'");
            _msiHelper.InstallProduct(msiPath, parameters);
        }

        private void SetupAccessForProgramDataFolder()
        {
            var progDataFolder = new ConfigurationPathFactory().GetSystemConfigurationPath();

            // In the icacls flags, (OI)(CI) make the grant inherit to files and subfolders, and M,
            // W and D give modify, write and delete rights. The path is quoted so that spaces in
            // it survive.
            var arguments = "\"" + progDataFolder + "\" /grant BUILTIN\\Users:(OI)(CI)(M,W,D)";

            _logger.Info("Running ICACLS process with arguments " + arguments);
            using var process = new Process
            {
                StartInfo = new ProcessStartInfo("icacls")
                {
                    Arguments = arguments
                }
            };

            process.Start();
            // Waits for icacls to finish; a non-zero exit code throws and stops the rest of the
            // sequence.
            process.WaitForExit();


            if (process.ExitCode != 0)
            {
                throw new Exception(string.Format("Process ICACLS exited with code {0}", process.ExitCode));
            }
            
        }

        private void CopyAccessToken()
        {
            var tokenPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AccessToken.json");
            // A missing source token is logged and skipped, and installation carries on without
            // it.
            if (!File.Exists(tokenPath))
            {
                _logger.Error("AccessToken file could not be found in path '" + tokenPath + "'");
                return;
            }

            // The target is the roaming AppData folder of the user running the bootstrapper,
            // inside a RapidPad folder that is created if absent.
            var applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var targetLocation = Path.Combine(applicationData, "RapidPad");
            if (!Directory.Exists(targetLocation))
                Directory.CreateDirectory(targetLocation);

            var targetTokenPath = Path.Combine(targetLocation, "AccessToken.json");

            // File.Copy without overwrite throws when the target already exists, so any old token
            // is deleted first.
            if(File.Exists(targetTokenPath))
                File.Delete(targetTokenPath);

            File.Copy(tokenPath, targetTokenPath);
        }

        private void LaunchRapidPadAndExit()
        {
            // The install path is resolved from the service locator rather than injected through
            // the constructor.
            var programFilesPath = RapidPadServiceLocator.Instance.Resolve<IProgramFilesConfigurationFactory>().GetPath();
            var rapidPadPath = Path.Combine(programFilesPath, "rapidpad.exe");

            if (File.Exists(rapidPadPath))
            {
                var process = new Process()
                {
                    StartInfo = new ProcessStartInfo(rapidPadPath)
                };

                process.Start();
            }
            
            // Ends the process with exit code 0 whether or not rapidpad.exe was found and
            // launched.
            Environment.Exit(0);
        }

        private void VerifyPluginState()
        {
            // Host apps still running after the install need a restart; the message names each
            // running app, so with both running it mentions "AutoCAD and Revit".
            var autoCadRunning = _appHelper.IsAutoCadRunning();
            var revitRunning = _appHelper.IsRevitRunning();
            if (!revitRunning && !autoCadRunning)
                return;

            var message = "RapidPad installation is complete, but you will need to restart ";
            if (autoCadRunning) { message += "AutoCAD "; }
            if (revitRunning) { message += (autoCadRunning ? "and " : string.Empty) + "Revit "; }

            message += " for changes to take effect.";

            // The message box is shown through UiDispatcher rather than directly from this worker
            // thread.
            _uiDispatcher.RunOnUiThread(() =>
            {
                MessageBox.Show(message ,"RapidPad", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }
    }
}
