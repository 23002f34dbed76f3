/*
 * Starts the installer expected at RapidPadSetup.exe in the shared temp folder, reporting full
 * progress on launch and an error event on any failure.
 */
using System;
using System.Diagnostics;
using System.IO;
using Ixletro.Client.Setup.Bootstrapper.Contracts;
using Ixletro.Client.Setup.Bootstrapper.Utilities;

namespace Ixletro.Client.Setup.Bootstrapper.BootstrapSteps
{
    public class SetupExecutorStep : BaseStep
    {
        public override bool Run()
        {
            try
            {
                UpdateStatus("Launching RapidPad Setup...");

                // The folder is cached per process, so this resolves to the same folder the
                // unpacking step wrote into.
                var tempPath = BootstrapInstanceHelper.TempPath;
                var setupPath = Path.Combine(tempPath, "RapidPadSetup.exe");

                // The installer must already be in TempPath. Without it, the catch below reports
                // the error.
                if (!File.Exists(setupPath))
                    throw new Exception("'RapidPadSetup.exe' was not found in execution step.");

                using var process = new Process { StartInfo = new ProcessStartInfo(setupPath) };
                // Start does not wait for setup to exit, so the step succeeds once the process
                // launches.
                process.Start();
                UpdateProgress(100);

                return true;
            }
            catch (Exception exception)
            {
                // Only the exception type is reported; StepRunner keeps this text as ErrorMessage.
                FireErrorEvent(string.Format("An error occured while trying to launch RapidPad Setup. Exception type of {0}", exception.GetType()));

                return false;
            }
        }
    }
}
