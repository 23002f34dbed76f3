/*
 * Tests the setup bootstrapper's StepRunner. The real step list unpacks setup files into a
 * temporary folder and launches the wizard. Hand-made steps check how per-step progress rolls up
 * into overall progress and how a failure or an exception stops the run. Run starts a runner,
 * collects status texts and progress percentages from its events, and polls IsDone for up to 60
 * seconds. The class fixture deletes the shared setup folder once every test in the class has
 * finished, so the tests reuse and overwrite the same unpacked files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ixletro.Client.Setup.Bootstrapper;
using Ixletro.Client.Setup.Bootstrapper.Contracts;
using Ixletro.Client.Setup.Bootstrapper.Utilities;
using Xunit;

namespace Ixletro.Setup.Tests
{
    public class BootstrapperTests : IClassFixture<BootstrapperTests.SetupFolderRemover>
    {
        /// <summary>
        /// Both the unpack target and the path searched for in process command lines.
        /// </summary>
        private static readonly string SetupFolder = BootstrapInstanceHelper.TempPath;

        public class SetupFolderRemover : IDisposable
        {
            public void Dispose() => Directory.Delete(SetupFolder, true);
        }

        [Fact]
        public void RunUnpacksTheSetupFilesAndLaunchesTheWizardFromThere()
        {
            // A fresh home for each run keeps the wizard's config, log and registry apart from the
            // user's and from other runs.
            var home = Path.Combine(Path.GetTempPath(), "setup-tests", Guid.NewGuid().ToString("N"));
            var variables = new[] { "HOME", "XDG_CONFIG_HOME", "MONO_REGISTRY_PATH" };
            // The previous values, possibly null, are restored in finally; setting a variable to
            // null removes it.
            var saved = variables.ToDictionary(name => name, Environment.GetEnvironmentVariable);
            // The wizard inherits these.
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(home, "registry"));
            System.Diagnostics.Process wizard = null;
            try
            {
                var run = Run(StepFactory.Get());
                var log = Path.Combine(home, ".config", "RapidPad", "Logs", "RapidPad.log");
                // Polls every 100 ms for up to 300 tries (30 seconds) until the wizard process is
                // found by its command line and its log file exists.
                for (var waited = 0; waited < 300 && (wizard == null || !File.Exists(log)); waited++, Thread.Sleep(100))
                    wizard = wizard ?? System.Diagnostics.Process.GetProcesses().FirstOrDefault(p => CommandLine(p.Id).Contains(SetupFolder + "/RapidPadSetup.exe"));

                Assert.False(run.Runner.HasError, run.Runner.ErrorMessage);
                Assert.Equal(new[] { "Unpackaging setup files...", "Launching RapidPad Setup..." }, run.Statuses);
                Assert.Equal(100, run.Progress.Last());
                // Progress must never go backwards.
                Assert.Equal(run.Progress.OrderBy(p => p), run.Progress);
                var program = AppDomain.CurrentDomain.BaseDirectory;
                // The unpacked files are byte-for-byte copies of the ones beside the test program,
                // with the installer renamed.
                Assert.Equal(File.ReadAllBytes(Path.Combine(program, "Ixletro.Client.Setup.Installer.Bootstrapper.exe")),
                    File.ReadAllBytes(Path.Combine(SetupFolder, "RapidPadSetup.exe")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(program, "Ixletro.Client.Core.dll")),
                    File.ReadAllBytes(Path.Combine(SetupFolder, "Ixletro.Client.Core.dll")));
                Assert.True(File.Exists(Path.Combine(SetupFolder, "RapidPadSetup.exe.config")));
                Assert.NotNull(wizard);
                Assert.True(File.Exists(log), "The wizard wrote no log.");
            }
            finally
            {
                // The wizard is never waited for; killing it keeps it from outliving the test.
                wizard?.Kill();
                foreach (var variable in saved)
                    Environment.SetEnvironmentVariable(variable.Key, variable.Value);
                if (Directory.Exists(home))
                    Directory.Delete(home, true);
            }
        }

        [Fact]
        public void AMissingSetupProgramStopsTheRunWithTheLaunchError()
        {
            // Deleting the setup program as the launch status is reported makes the launch step
            // fail after unpacking has succeeded.
            var run = Run(StepFactory.Get(), status =>
            {
                if (status == "Launching RapidPad Setup...")
                    File.Delete(Path.Combine(SetupFolder, "RapidPadSetup.exe"));
            });

            Assert.True(run.Runner.HasError);
            Assert.Equal("An error occured while trying to launch RapidPad Setup. Exception type of System.Exception", run.Runner.ErrorMessage);
            // A failed run never reports 100.
            Assert.NotEqual(100, run.Progress.Last());
        }

        [Fact]
        public void OverallProgressGrowsStepByStepAndTheFirstFailureEndsTheRun()
        {
            var ran = new List<string>();
            var run = Run(new List<IStep>
            {
                new Step(step => { ran.Add("first"); step.Report(50); return true; }),
                new Step(step => { ran.Add("second"); step.Report(40); step.Fail("second failed"); return false; }),
                new Step(step => { ran.Add("third"); return true; })
            });

            // The third step never runs once the second returns false.
            Assert.Equal(new[] { "first", "second" }, ran);
            // Each of three steps is a third (33): 50% of the first is 16, 40% of the second 33 + 13.
            Assert.Equal(new[] { 16, 46 }, run.Progress);
            Assert.True(run.Runner.HasError);
            Assert.Equal("second failed", run.Runner.ErrorMessage);

            // An exception thrown by a step is caught by the runner and turned into an error
            // message naming its type, and later steps are skipped.
            var thrown = Run(new List<IStep> { new Step(step => throw new IOException()), new Step(step => { ran.Add("after"); return true; }) });
            Assert.Equal("An unhandled exception while preparing to install RapidPad. Exception type System.IO.IOException", thrown.Runner.ErrorMessage);
            Assert.DoesNotContain("after", ran);
        }

        private static (StepRunner Runner, List<string> Statuses, List<int> Progress) Run(IList<IStep> steps, Action<string> onStatus = null)
        {
            var runner = new StepRunner();
            var statuses = new List<string>();
            var progress = new List<int>();
            // Handlers are attached before Start, so no event is missed.
            runner.StatusChanged += status => { statuses.Add(status); onStatus?.Invoke(status); };
            runner.ProgressChanged += (sender, e) => progress.Add(e.ProgressPercentage);
            runner.Start(steps);
            // Polls every 100 ms and fails after 600 polls, about 60 seconds.
            for (var waited = 0; !runner.IsDone; waited++)
            {
                Assert.True(waited < 600, "The steps did not end.");
                Thread.Sleep(100);
            }

            return (runner, statuses, progress);
        }

        private static string CommandLine(int processId)
        {
            try
            {
                // Linux's /proc gives the arguments separated by NUL characters; these become
                // spaces for a Contains search.
                return File.ReadAllText("/proc/" + processId + "/cmdline").Replace('\0', ' ');
            }
            catch (IOException)
            {
                // A process that exits between listing and reading leaves no file and counts as no
                // match.
                return string.Empty;
            }
        }

        /// <summary>
        /// A step whose Run calls the test's lambda, with the protected progress and error hooks
        /// exposed to it.
        /// </summary>
        private class Step : BaseStep
        {
            private readonly Func<Step, bool> _run;

            public Step(Func<Step, bool> run)
            {
                _run = run;
            }

            public override bool Run() => _run(this);

            public void Report(int percentage) => UpdateProgress(percentage);

            public void Fail(string message) => FireErrorEvent(message);
        }
    }
}
