/*
 * Starts programs under mono from the test output folder, lets tests type into them, and watches
 * their output and a log file. Session owns a temp profile folder, used as HOME and
 * XDG_CONFIG_HOME for each process it starts, and puts a folder from the solution tree first on
 * PATH. On Dispose it kills each process still running and then deletes the profile. StandIn
 * copies standard output and standard error, one character at a time on two background threads,
 * into one shared buffer. Both classes wait through StandIn.Until, which polls every 50 ms and
 * throws a TimeoutException holding the output after 40 seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixletro.AutoCAD.Tests
{
    /// <summary>
    /// Runs the companion app and AutoCAD stand-ins as the README does, from this output folder,
    /// on a fresh user profile, with the URL opener stand-in first on the PATH.
    /// </summary>
    public sealed class Session : IDisposable
    {
        /// <summary>
        /// Folder of the test assembly, read from CodeBase as a URI and turned into a local path;
        /// processes start here, and the search for the solution root begins here.
        /// </summary>
        public static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(Session).Assembly.CodeBase).LocalPath);
        /// <summary>
        /// Every process started by this session, so that Dispose can kill the ones still running.
        /// </summary>
        private readonly List<StandIn> _started = new List<StandIn>();

        public Session()
        {
            // The Profile initializer runs before this constructor body, so the folder exists
            // before any process starts.
            Directory.CreateDirectory(Profile);
        }

        public string Profile { get; } = Path.Combine(Path.GetTempPath(), "acad-tests-" + Guid.NewGuid().ToString("N"));

        public string RapidPadFolder => Path.Combine(Profile, ".config", "RapidPad");

        /// <summary>
        /// Empty until the log file exists; the file is read again on each access, so callers
        /// always get its latest text.
        /// </summary>
        public string Log => ReadShared(Path.Combine(RapidPadFolder, "Logs", "RapidPad.log"));

        public StandIn StartApp() => Start("rapidpad.exe");

        /// <summary>
        /// The release picks the loader file name; for example "2017" gives
        /// Ixletro.Client.BootLoader.AutoCAD2017.dll.
        /// </summary>
        public StandIn StartAutoCad(string release) => Start("acad.exe", $"Ixletro.Client.BootLoader.AutoCAD{release}.dll");

        /// <summary>
        /// Waits until the log holds the text the given number of times.
        /// </summary>
        public void WaitForLog(string text, int times = 1) => StandIn.Until(() => Count(Log, text) >= times, $"log line '{text}'", Log);

        /// <summary>
        /// Ordinal search that steps one character past each hit, so overlapping matches count:
        /// "aa" is found 2 times in "aaa" (at 0, then at 1, then none from 2).
        /// </summary>
        public static int Count(string output, string text)
        {
            var count = 0;
            for (var at = output.IndexOf(text, StringComparison.Ordinal); at >= 0; at = output.IndexOf(text, at + 1, StringComparison.Ordinal))
                count++;
            return count;
        }

        private StandIn Start(params string[] arguments)
        {
            // Arguments are joined with single spaces and no quoting; all three streams are
            // redirected so StandIn can read and write them.
            var info = new ProcessStartInfo("mono", string.Join(" ", arguments))
            {
                UseShellExecute = false, WorkingDirectory = Bin,
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            info.EnvironmentVariables["HOME"] = Profile;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Profile, ".config");
            var root = Bin;
            // Walks up from Bin until a folder holds Ixletro.slnx; if none does, GetDirectoryName
            // gives null at the file system root and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "Ixletro.slnx")))
                root = Path.GetDirectoryName(root);
            // The folder goes in front with a ':' separator, so programs in it are found before
            // any others of the same name on PATH.
            info.EnvironmentVariables["PATH"] = Path.Combine(root, "stubs", "xdg-open") + ":" + info.EnvironmentVariables["PATH"];
            var standIn = new StandIn(Process.Start(info));
            _started.Add(standIn);
            return standIn;
        }

        private static string ReadShared(string file)
        {
            if (!File.Exists(file))
                return "";
            // FileShare.ReadWrite lets the file be read while a running process still has it open
            // for writing.
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        public void Dispose()
        {
            // Kill is sent to each still-running process before the profile folder is deleted
            // recursively.
            foreach (var standIn in _started)
                standIn.Kill();
            Directory.Delete(Profile, true);
        }
    }

    public sealed class StandIn
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();
        private readonly List<Thread> _readers = new List<Thread>();

        public StandIn(Process process)
        {
            _process = process;
            // Background threads, so the test process does not wait for them at exit.
            foreach (var reader in new[] { process.StandardOutput, process.StandardError })
            {
                var thread = new Thread(() =>
                {
                    int c;
                    // Read returns -1 at end of stream, which ends the thread; the lock keeps the
                    // two threads' appends and the Output getter from interleaving.
                    while ((c = reader.Read()) >= 0)
                        lock (_output)
                            _output.Append((char)c);
                }) { IsBackground = true };
                thread.Start();
                _readers.Add(thread);
            }
        }

        public string Output
        {
            get
            {
                lock (_output)
                    return _output.ToString();
            }
        }

        public void Type(string line)
        {
            // Flushing sends the line to the process now instead of leaving it in the writer's
            // buffer.
            _process.StandardInput.WriteLine(line);
            _process.StandardInput.Flush();
        }

        public void WaitFor(string text, int times = 1) => Until(() => Session.Count(Output, text) >= times, $"'{text}'", Output);

        /// <summary>
        /// Ends the input and waits for the program to end.
        /// </summary>
        public void End()
        {
            _process.StandardInput.Close();
            // Waits both for the exit and for the two reader threads to finish, so that Output
            // holds everything the process wrote.
            Until(() => _process.HasExited && _readers.TrueForAll(r => !r.IsAlive), "the end", Output);
        }

        public void Kill()
        {
            if (!_process.HasExited)
                _process.Kill();
        }

        public static void Until(Func<bool> done, string what, string output)
        {
            // A fixed 40-second limit from DateTime.Now; the exception message shows the output as
            // it was when Until was called.
            var timeout = DateTime.Now.AddSeconds(40);
            while (!done())
            {
                if (DateTime.Now > timeout)
                    throw new TimeoutException($"No {what} in:\n{output}");
                Thread.Sleep(50);
            }
        }
    }
}
