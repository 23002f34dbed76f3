/*
 * Makes sure .NET 4.5.1 is present before setup continues. If the detector finds it,
 * DotNetInstallationDone fires at once. Otherwise the web installer is downloaded into the
 * application folder, and download progress goes to the progress helper as a fraction. When the
 * download completes, the installer runs quietly without a restart. A zero exit code fires the
 * done event; any other code goes to the error handler and the event is not raised, so a listener
 * waiting on that event only moves on after a successful install.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Threading;
using Ixletro.Client.Logging;
using Ixletro.Client.Setup.Bootstrapper;
using Ixletro.Client.Setup.Bootstrapper.Utilities;
using Ixletro.Client.Setup.Installer.Bootstrapper.Contracts;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Installation;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.DotNet
{
    public class DotNetVersionHandler
    {
        public const string DotNetFrameworkUrl = "https://go.microsoft.com/fwlink/?LinkId=322115";

        private readonly DotNetDetector _dotNetDetector;
        private readonly Downloader _downloader;
        private readonly IProgressHelper _progressHelper;
        private readonly MsiHelper _msiHelper;
        private readonly ErrorHandler _errorHandler;
        private readonly ILogger _logger;

        public event EventHandler DotNetInstallationDone;

        public DotNetVersionHandler(
            DotNetDetector dotNetDetector,
            Downloader downloader,
            IProgressHelper progressHelper,
            MsiHelper msiHelper, ErrorHandler errorHandler,
            ILogger logger)
        {
            _dotNetDetector = dotNetDetector;
            _downloader = downloader;
            _progressHelper = progressHelper;
            _msiHelper = msiHelper;
            _errorHandler = errorHandler;
            _logger = logger;
        }

        public void Run()
        {
            if (_dotNetDetector.HasDotNet451())
            {
                _logger.Info("DotNet 4.5.1 detected, leaving DotNetVersionHandler.");
                FireDoneEvent();
            }
            else
            {
                _logger.Info(string.Format("Starting download of .NET 4.5.1., Url: {0}, Local Filename: {1}.",
                    DotNetFrameworkUrl, GetLocalInstallerPath()));

                // The handlers are attached before Download starts, so no progress or completion
                // event is missed; nothing detaches them, so each Run call on this path adds
                // another pair.
                _downloader.DownloadCompleted += DownloaderOnDownloadCompleted;
                _downloader.ProgressChanged += DownloaderOnProgressChanged;

                _downloader.Download(DotNetFrameworkUrl, GetLocalInstallerPath());
            }
        }

        private void DownloaderOnProgressChanged(object sender, ProgressChangedEventArgs progressChangedEventArgs)
        {
            _logger.Info(string.Format("Download progress updated: {0}", progressChangedEventArgs.ProgressPercentage));
            // The cast to double comes before the division, so 45 percent becomes 0.45 rather than
            // the integer result 0.
            _progressHelper.UpdateProgress((double) progressChangedEventArgs.ProgressPercentage/100);
        }

        private void DownloaderOnDownloadCompleted(object sender, DownloadCompletedEventArgs args)
        {
            Thread.Sleep(TimeSpan.FromMilliseconds(500)); // we will be getting locks unless we wait. 

            DoInstall();
        }

        private void DoInstall()
        {
            // The installer runs with /q for no UI and /norestart to keep it from rebooting the
            // machine; the using declaration disposes the Process when DoInstall returns.
            using var msInstaller = new Process
            {
                StartInfo = new ProcessStartInfo(GetLocalInstallerPath())
                {
                    Arguments = "/norestart /q"
                }
            };

            msInstaller.Start();

            // This polls every 500 ms, blocking the calling thread until the installer ends; the
            // WaitForExit that follows returns at once because the process has already exited.
            while (!msInstaller.HasExited)
            {
                Thread.Sleep(TimeSpan.FromMilliseconds(500));
            }

            msInstaller.WaitForExit();

            // On a non-zero exit code DotNetInstallationDone is never raised, and the error
            // handler takes over the flow.
            if (msInstaller.ExitCode != 0)
            {
                _errorHandler.Handle(string.Format(".NET could not be installed. ExitCode: {0}", msInstaller.ExitCode));
            }
            else
            {
                _logger.Info(".NET Install complete.");
                FireDoneEvent();
            }
        }

        private string GetLocalInstallerPath()
        {
            // Download and launch both call this method, so the file that is saved is the file
            // that is executed.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NDP451-KB2859818-Web.exe");
        }

        private void FireDoneEvent()
        {
            // The null check skips raising the event when no handler is subscribed.
            if (DotNetInstallationDone != null)
                DotNetInstallationDone(this, new EventArgs());
        }
    }
}
