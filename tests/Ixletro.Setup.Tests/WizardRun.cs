using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Ixletro.Setup.Tests
{
    /// <summary>
    /// One run's machine: a temporary HOME, Mono registry, program folder (a copy of this test
    /// program's folder, where the wizard runs from) and working folder (the program files folder
    /// under Mono), and the app processes this run started itself.
    /// </summary>
    public sealed class WizardRun : IDisposable
    {
        public static readonly string[] WatchedApps = { "rapidpad", "acad", "revit" };

        private readonly List<Process> _started = new List<Process>();

        public WizardRun()
        {
            Root = Path.Combine(Path.GetTempPath(), "setup-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Directory.CreateDirectory(WorkingFolder);
            Directory.CreateDirectory(ProgramFolder);
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                File.Copy(file, Path.Combine(ProgramFolder, Path.GetFileName(file)));
        }

        public string Root { get; }
        public string Home => Path.Combine(Root, "home");
        public string UserFolder => Path.Combine(Home, ".config", "RapidPad");
        public string ProgramFolder => Path.Combine(Root, "prog");
        public string WorkingFolder => Path.Combine(Root, "cwd");
        public string Registry => Path.Combine(Root, "registry");
        public string Domain { get; set; } = "http://localhost:1";
        public string TestProgram => Path.Combine(ProgramFolder, "Ixletro.Setup.Tests.exe");

        /// <summary>
        /// Runs the wizard under the driver, checks its exit code and gives what it printed.
        /// </summary>
        public string Drive(int exitCode, params string[] steps)
        {
            var process = Start(TestProgram, "drive " + string.Join(" ", steps.Select(s => "\"" + s + "\"")));
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            var log = Path.Combine(UserFolder, "Logs", "RapidPad.log");
            Assert.True(exitCode == process.ExitCode, "Exit code " + process.ExitCode + " after:\n" + output
                + (File.Exists(log) ? "\nlog: " + new string(File.ReadAllText(log).Reverse().Take(3000).Reverse().ToArray()) : ""));
            return output;
        }

        /// <summary>
        /// Starts a running app named NAME: under Mono a managed program is named after mono, so
        /// this is a copy of sleep.
        /// </summary>
        public Process StartApp(string name)
        {
            var exe = Path.Combine(Root, "apps", name);
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            File.Copy("/bin/sleep", exe);
            var process = Process.Start(new ProcessStartInfo(exe, "180") { UseShellExecute = false });
            _started.Add(process);
            return process;
        }

        public Process Start(string exe, string arguments)
        {
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = WorkingFolder
            };
            info.EnvironmentVariables["HOME"] = Home;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, ".config");
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
            info.EnvironmentVariables["RAPIDPAD_WEBSITE_DOMAIN"] = Domain;
            // The icacls stand-in is copied beside the program.
            info.EnvironmentVariables["PATH"] = ProgramFolder + ":" + Environment.GetEnvironmentVariable("PATH");
            return Process.Start(info);
        }

        /// <summary>
        /// The wizard stops every process named rapidpad and checks for acad and revit: wait until
        /// no such process of anybody else runs.
        /// </summary>
        public void WaitForNoOtherApps()
        {
            for (var waited = 0; ; waited++)
            {
                var others = WatchedApps.SelectMany(Process.GetProcessesByName).Where(p => _started.All(s => s.Id != p.Id)).ToList();
                if (others.Count == 0)
                    return;
                Assert.True(waited < 600, "Other processes named " + string.Join(", ", others.Select(p => p.ProcessName)) + " keep running.");
                Thread.Sleep(1000);
            }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static void AssertInOrder(string output, params string[] texts)
        {
            var position = 0;
            foreach (var text in texts)
            {
                var index = output.IndexOf(text, position, StringComparison.Ordinal);
                Assert.True(index >= 0, "'" + text + "' is missing after position " + position + " of:\n" + output);
                position = index + text.Length;
            }
        }

        public void Dispose()
        {
            foreach (var process in _started.Where(p => !p.HasExited))
                process.Kill();
            Directory.Delete(Root, true);
        }
    }
}
