/*
 * Drives the setup wizard as a separate process through the WizardRun helper. Each Drive call
 * passes registry values to preset and a script of texts to wait for, clicks and answers. It
 * returns the lines the driver printed, which AssertInOrder checks in sequence. The scenarios
 * cover app detection, installing over an older product, the prompt about running apps, and the
 * error view that packages logs and posts them to a local receiver. Two tests run in process
 * instead: a UiDispatcher marshalling a call to its creating thread, and the downloader against a
 * local HttpListener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Ixletro.Client.Setup.Bootstrapper.Utilities;
using Ixletro.Client.Setup.Installer.Bootstrapper.Forms;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Installation;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress;
using Xunit;
using static Ixletro.Setup.Tests.WizardRun;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixletro.Setup.Tests
{
    public class SetupWizardTests
    {
        /// <summary>
        /// Registry prefix under which the version keys for app detection are written.
        /// </summary>
        private const string AutoCad = @"HKLM\SOFTWARE\Autodesk\AutoCAD\";
        private const string DotNet451 = @"reg=HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full|Release|dword:378675";
        // Exit 300 from the error view; a Unix parent sees it modulo 256.
        private const int UserExit = 300 % 256;
        /// <summary>
        /// Uninstall key of the installed product; the install test fills its DisplayName and Files
        /// values to describe an older version.
        /// </summary>
        private const string Product = @"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + MsiHelper.RapidPadProductCode;

        [Fact]
        public void StartShowsTheProgressViewAndThenTheSupportedApps()
        {
            using (var run = new WizardRun())
            {
                // Three version keys are written but the label lists only two apps, so one of the
                // keys is not a supported version.
                var result = run.Drive(0, "reg=" + AutoCad + @"R19.0\ACAD-B001:409", "reg=" + AutoCad + @"R20.1\ACAD-F001:409",
                    "reg=" + AutoCad + @"R16.2\ACAD-Z001:409", "lblSupportedApps:", "close");

                AssertInOrder(result, "view ProgressUserControl", "installText: Looking for supported apps...",
                    "view InstallUserControl", "lblSupportedApps: AutoCAD 2013, AutoCAD 2016\n");
            }
        }

        [Fact]
        public void InstallReplacesTheOldProductSetsUpTheUserAndStartsTheApp()
        {
            using (var run = new WizardRun())
            {
                // A file listed in the old product's Files value, which the removal step must
                // delete.
                var oldFile = Path.Combine(run.WorkingFolder, "RapidPad", "old.dll");
                Directory.CreateDirectory(Path.GetDirectoryName(oldFile));
                File.WriteAllText(oldFile, "old");
                // The installer package is a zip: a Property entry, plus files under entries named
                // after target folders.
                WritePackage(run, Path.Combine(run.ProgramFolder, "Ixletro.Client.Setup.Installer.msi"));
                File.WriteAllText(Path.Combine(run.ProgramFolder, "AccessToken.json"), "{\"Token\":\"t0ken\"}");
                var programData = "/usr/share/RapidPad";
                // The folder is removed afterwards only if this test created it.
                var createsProgramData = !Directory.Exists(programData);

                // Ensures no apps from other runs are alive before this test starts its own.
                run.WaitForNoOtherApps();
                // The running companion app must be closed by the install, as the HasExited check
                // below confirms.
                var rapidPad = run.StartApp("rapidpad");
                run.StartApp("acad");
                try
                {
                    var result = run.Drive(0, DotNet451, "reg=" + Product + "|DisplayName|RapidPad 0.9", "reg=" + Product + "|Files|multi:" + oldFile,
                        "btnInstall: Install", "click:btnInstall", "msgbox:", "answer:OK");

                    AssertInOrder(result, "installText: Starting installation...", "installText: RemoveFiles",
                        "installText: InstallFiles", "installText: RegisterProduct",
                        "msgbox: RapidPad installation is complete, but you will need to restart AutoCAD  for changes to take effect.");
                    Assert.True(rapidPad.HasExited);
                    Assert.False(File.Exists(oldFile));
                    // The installed app was started from the new folder; it writes the .started
                    // marker beside itself.
                    Assert.True(File.Exists(Path.Combine(run.WorkingFolder, "RapidPad", "rapidpad.exe.started")));
                    // The access token beside the installer is copied unchanged to the user's
                    // folder.
                    Assert.Equal("{\"Token\":\"t0ken\"}", File.ReadAllText(Path.Combine(run.UserFolder, "AccessToken.json")));
                    // The installer's property line is stored as a registry value; Mono keeps
                    // registry values in values.xml files, which are scanned here.
                    Assert.Contains(Directory.GetFiles(run.Registry, "values.xml", SearchOption.AllDirectories).Select(File.ReadAllText),
                        values => values.Contains(">ACTION=INSTALL START_WITH_WINDOWS=1 AUTOCADSUPPORT=1<"));
                    // The shared data folder must be writable by everyone; stat prints its mode
                    // string.
                    var mode = Process.Start(new ProcessStartInfo("stat", "-c %A " + programData) { UseShellExecute = false, RedirectStandardOutput = true });
                    Assert.Equal("drwxrwxrwx", mode.StandardOutput.ReadToEnd().Trim());
                }
                finally
                {
                    if (createsProgramData && Directory.Exists(programData))
                        Directory.Delete(programData, true);
                }
            }
        }

        [Fact]
        public void RunningAppsAskToCloseThemAndCancelGoesBackToTheInstallView()
        {
            using (var run = new WizardRun())
            {
                // The Revit helper lists an installed Revit, so this is an update.
                File.Copy(run.TestProgram, Path.Combine(run.ProgramFolder, "Ixletro.Client.Setup.Revit.exe"), true);
                run.WaitForNoOtherApps();
                // A running revit process makes Install raise the close-apps prompt.
                run.StartApp("revit");

                // Retry while the app is still running shows the prompt again; Cancel returns to
                // the install view.
                var result = run.Drive(0, "lblSupportedApps: Revit 2015", "click:btnInstall", "msgbox:", "answer:Retry",
                    "msgbox:", "answer:Cancel", "view InstallUserControl", "close");

                var prompt = "msgbox: AutoCAD and/or Revit appear to be running. In order to continue installation they need to be closed. Once closed click Retry.";
                AssertInOrder(result, "view InstallUserControl", prompt, prompt, "view InstallUserControl");
                // Nothing is installed when the user cancels.
                Assert.False(Directory.Exists(Path.Combine(run.WorkingFolder, "RapidPad")));
            }
        }

        [Fact]
        public void AWorkersPromptRunsOnTheThreadThatCreatedTheDispatcher()
        {
            UiDispatcher dispatcher = null;
            var created = new ManualResetEvent(false);
            // A background thread creates the dispatcher and runs a message loop, playing the
            // wizard's UI thread.
            var ui = new Thread(() => { dispatcher = new UiDispatcher(); created.Set(); Application.Run(); }) { IsBackground = true };
            ui.Start();
            created.WaitOne();
            Thread ranOn = null;

            // The call from the worker must be marshalled to the loop thread; ExitThread then ends
            // that loop.
            var worker = new Thread(() => dispatcher.RunOnUiThread(() => { ranOn = Thread.CurrentThread; Application.ExitThread(); }));
            worker.Start();

            // The 10-second limit turns a dispatch that never runs into a failure, not a hang.
            Assert.True(worker.Join(10000));
            Assert.Same(ui, ranOn);
        }

        [Fact]
        public void FailuresShowTheErrorViewThatSendsTheLogs()
        {
            using (var run = new WizardRun())
            {
                var port = FreePort();
                var received = Path.Combine(run.Root, "received");
                var receiver = run.Start(Path.Combine(run.ProgramFolder, "DiagnosticsReceiver.exe"), "http://localhost:" + port + "/ " + received);
                try
                {
                    // The receiver prints a line once it is listening; reading that line waits for
                    // it before the wizard sends.
                    receiver.StandardOutput.ReadLine();
                    run.WaitForNoOtherApps();

                    // No package beside the program: the install fails.
                    run.Domain = "http://localhost:" + port;
                    // The error view posts to this receiver, and UserExit is the exit code
                    // expected after btnExit.
                    var sent = run.Drive(UserExit, DotNet451, "btnInstall: Install", "click:btnInstall", "view ErrorNotificationUserControl", "click:btnSendDiagnostic",
                        "lblHelpUs: Diagnostics report has been sent", "click:btnExit");
                    AssertInOrder(sent, "lblSendStatus: Collecting log files...", "lblSendStatus: Packaging 1 log file(s)...",
                        "lblSendStatus: Sending diagnostics...", "lblSendStatus: Diagnostics sent.",
                        "lblHelpUs: Diagnostics report has been sent successfully. Thank You.");
                    // Each received report is saved as a numbered zip; the first one holds the
                    // wizard's log with the install failure.
                    using (var package = ZipFile.OpenRead(Path.Combine(received, "diagnostics-1.zip")))
                    using (var log = new StreamReader(package.GetEntry("RapidPad.log").Open()))
                        Assert.Contains("Exception occured in DoInstallInternal", log.ReadToEnd());

                    // Where the user allows it the view sends by itself; a failed send says so.
                    File.WriteAllText(Path.Combine(run.UserFolder, "Settings.ini"), "AllowSendingDiagnostics=true\n");
                    // With sending allowed in Settings.ini, no send click is scripted: the view
                    // sends by itself, and a second zip arrives.
                    run.Drive(UserExit, "btnInstall: Install", "click:btnInstall", "lblHelpUs: Diagnostics report has been sent", "click:btnExit");
                    Assert.True(File.Exists(Path.Combine(received, "diagnostics-2.zip")));

                    // A fresh free port with no listener on it makes the send fail.
                    run.Domain = "http://localhost:" + FreePort();
                    run.Drive(UserExit, "btnInstall: Install", "click:btnInstall", "lblHelpUs: Diagnostics report could not be sent", "click:btnExit");
                }
                finally
                {
                    receiver.Kill();
                }
            }
        }

        [Fact]
        public void TheUsePolicyFormShowsThePolicyText()
        {
            using (var form = new frmLicense())
            {
                var text = form.Controls.Find("licenseText", true).Single().Text;
                Assert.StartsWith("RapidPad Use Policy", text);
                // The text must be plain, with no RTF control words left in it.
                Assert.DoesNotContain(@"\rtf", text);
            }
        }

        [Fact]
        public void DownloaderWritesTheFileAndReportsProgressBeforeCompleting()
        {
            // 300000 bytes, written below in six chunks of 50000 bytes so that progress gets
            // several updates.
            var content = Enumerable.Range(0, 300000).Select(i => (byte) i).ToArray();
            var port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            var server = new Thread(() =>
            {
                var context = listener.GetContext();
                // The declared length lets the downloader compute percentages.
                context.Response.ContentLength64 = content.Length;
                for (var offset = 0; offset < content.Length; offset += 50000)
                    context.Response.OutputStream.Write(content, offset, 50000);
                context.Response.Close();
            });
            server.Start();

            var target = Path.GetTempFileName();
            var downloader = new Downloader();
            var progress = new System.Collections.Generic.List<int>();
            var completedLength = -1L;
            downloader.ProgressChanged += (sender, e) => progress.Add(e.ProgressPercentage);
            // Reads the file's length when the event fires, which shows every byte was written
            // before completion was reported.
            downloader.DownloadCompleted += (sender, e) => completedLength = new FileInfo(target).Length;
            try
            {
                downloader.Download("http://localhost:" + port + "/NDP451-KB2859818-Web.exe", target);

                Assert.Equal(content, File.ReadAllBytes(target));
                Assert.Equal(content.Length, completedLength);
                Assert.Equal(100, progress.Last());
                // Percentages strictly increase, with no repeats and no step back.
                Assert.Equal(progress.OrderBy(p => p).Distinct(), progress);
            }
            finally
            {
                // The server thread is joined before the listener is stopped.
                server.Join();
                listener.Stop();
                File.Delete(target);
            }
        }

        private static void WritePackage(WizardRun run, string path)
        {
            using (var package = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // The Property entry holds the product code and name, one key=value pair per line.
                using (var properties = new StreamWriter(package.CreateEntry("Property").Open()))
                    properties.Write("ProductCode=" + MsiHelper.RapidPadProductCode + "\nProductName=RapidPad\n");
                package.CreateEntryFromFile(run.TestProgram, "ProgramFilesFolder/RapidPad/rapidpad.exe");
                package.CreateEntry("CommonAppDataFolder/RapidPad/");
            }
        }
    }
}
