/*
 * Finds running RapidPad, AutoCAD and Revit processes by exact name, and kills RapidPad repeatedly
 * until no instance is left. Every lookup goes through GetProcessOrNull, which returns the first
 * matching process or null, so each IsXRunning check is a null test on its result. A failure while
 * killing reaches the shared ErrorHandler only if RapidPad is still running after a short pause.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Ixletro.Client.Logging;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime
{
    public class AppHelper
    {
        private readonly ILogger _logger;
        private readonly ErrorHandler _errorHandler;

        public AppHelper(ILogger logger, ErrorHandler errorHandler)
        {
            _logger = logger;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Kills one instance per pass and queries again after a one-second pause, so several
        /// RapidPad processes are handled one at a time until the lookup returns null.
        /// </summary>
        public void KillRapidPad()
        {
            try
            {
                var process = GetRapidPadProcess();
                if(process == null)
                    _logger.Info("RapidPad is not running.");

                while (process != null)
                {
                    _logger.Info("Killing RapidPad process.");
                    process.Kill();
                    Thread.Sleep(TimeSpan.FromSeconds(1));

                    process = GetRapidPadProcess();
                    if(process == null)
                        _logger.Info("RapidPad is not running.");
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Exception occured while trying to kill RapidPad. Waiting 5 seconds to see if we can recover", ex);
                Thread.Sleep(TimeSpan.FromSeconds(1));
                // A kill can fail while the process still exits. If RapidPad is gone after the
                // pause, the exception is swallowed and the caller carries on; otherwise Handle
                // shows the error view.
                var rapidPad = GetRapidPadProcess();
                if (rapidPad != null)
                {
                    _errorHandler.Handle(ex);
                    return;
                }
            }
        }

        public bool IsRapidPadRunning()
        {
            return GetProcessOrNull("rapidpad") != null;
        }

        public Process GetRapidPadProcess()
        {
            return GetProcessOrNull("rapidpad");
        }

        public bool IsAutoCadRunning()
        {
            return GetProcessOrNull("acad") != null;
        }

        public bool IsRevitRunning()
        {
            return GetProcessOrNull("revit") != null;
        }

        public Process GetProcessOrNull(string processName)
        {
            // GetProcessesByName takes the name without the .exe extension. The loop returns the
            // first process whose name also matches ignoring case, or null when none matches.
            foreach (var process in Process.GetProcessesByName(processName))
            {
                if (process.ProcessName.Equals(processName, StringComparison.InvariantCultureIgnoreCase))
                    return process;
            }
            return null;
        }
    }
}
