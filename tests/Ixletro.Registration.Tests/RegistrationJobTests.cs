/*
 * Runs each registration job against a private Mono registry made by TestRegistry. Each test
 * resolves the handlers from the Autofac container, seeds product keys, then checks the registry
 * entries, manifest files and listings the job leaves. Instance paths are built from the Machine
 * and User roots plus a last key name, and the RapidPad suffix gives the subkey the jobs write or
 * remove. The Revit jobs go through a separate helper executable named by RevitProcessHelper:
 * RunHelper starts it directly, takes the path it prints and parses the JSON file at that path.
 * The last test uses mkfifo and /proc, so it needs Linux.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Autofac;
using Ixletro.Client.Configuration.AutoCAD;
using Ixletro.Client.Configuration.AutoCAD.Revit;
using Ixletro.Client.Core.Configuration;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xunit;

namespace Ixletro.Registration.Tests
{
    /// <summary>
    /// One test a job, through the classes as the container joins them; the Revit helper program
    /// runs as its own process.
    /// </summary>
    public class RegistrationJobTests
    {
        private const string Machine = @"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\";
        private const string User = @"HKEY_CURRENT_USER\SOFTWARE\Autodesk\";
        private const string Full2013 = Machine + @"AutoCAD\R19.0\ACAD-B001:409";
        private const string Light2013 = Machine + @"AutoCAD LT\R19.0\ACADLT-B001:407";
        /// <summary>
        /// Appended to an instance key, gives the subkey that the install and uninstall jobs write
        /// and remove.
        /// </summary>
        private const string RapidPad = @"\Applications\RapidPad";

        /// <summary>
        /// Name plus the supported and installed flags on one line, so results compare as strings,
        /// e.g. "Revit 2014 True True".
        /// </summary>
        private static string Describe(RevitInstance revit) => $"{revit.DisplayName} {revit.Supported} {revit.Installed}";

        [Fact]
        public void PluginsListMachineAutoCadsThenUserOnesOfNewVersionsThenTheHelpersRevitProducts()
        {
            using (var registry = new TestRegistry())
            {
                // Two machine instances, the LT one already holding the entry, then a user copy of
                // the 2013 key and a user 2015 key, then two Revit products; only 2014 gets a
                // manifest file.
                registry.Add(Full2013);
                registry.Add(Light2013 + RapidPad);
                registry.Add(User + @"AutoCAD\R19.0\ACAD-B001:409");
                registry.Add(User + @"AutoCAD\R20.0\ACAD-E001:409");
                registry.AddRevit("2011");
                var addIns = registry.AddRevit("2014");
                Directory.CreateDirectory(addIns);
                File.WriteAllText(Path.Combine(addIns, RevitInstanceHelper.AddInFileName), "");

                var plugins = TestRegistry.Container().Resolve<BootLoaderInstaller>().GetPlugins()
                    .Select(p => $"{p.Type} {p.DisplayName} {p.Supported} {p.Installed}").ToList();

                // The AutoCAD items come first, in this order; the user R19.0 key is not listed
                // again while the user R20.0 one is, and Installed is true only for the LT
                // instance, which has the RapidPad subkey.
                Assert.Equal(new[] { "AutoCAD AutoCAD 2013 True False", "AutoCAD AutoCAD 2013 LT True True", "AutoCAD AutoCAD 2015 True False" }, plugins.Take(3));
                // The Revit items are sorted before the comparison, so the helper's order doesn't
                // matter; 2011 is listed but unsupported.
                Assert.Equal(new[] { "Revit Revit 2011 False False", "Revit Revit 2014 True True" }, plugins.Skip(3).OrderBy(p => p));
            }
        }

        [Fact]
        public void AutoCadInstallWritesTheLoaderEntryIntoEachSupportedInstanceOnly()
        {
            using (var registry = new TestRegistry())
            {
                var user2010 = User + @"AutoCAD\R18.0\ACAD-8001:409";
                // A user-hive R18.0 key, plus an R99.0 release that no rule knows.
                var unknown = Machine + @"AutoCAD\R99.0\ACAD-Z001:409";
                foreach (var instance in new[] { Full2013, Light2013, user2010, unknown })
                    registry.Add(instance);

                TestRegistry.Container().Resolve<AutoCadInstallationHandler>().Install();

                var folder = new ProgramFilesConfigurationFactory().GetPath();
                var loader2013 = Path.Combine(folder, "Ixletro.Client.BootLoader.AutoCAD2013.dll");
                // Full and LT 2013 share one loader; the 2010 loader name carries x64 or x86 after
                // the OS bitness, and the unknown release gets no Applications key at all.
                AssertEntry(registry.Open(Full2013 + RapidPad), loader2013);
                AssertEntry(registry.Open(Light2013 + RapidPad), loader2013);
                AssertEntry(registry.Open(user2010 + RapidPad), Path.Combine(folder, "Ixletro.Client.BootLoader.AutoCAD2010_" + (Environment.Is64BitOperatingSystem ? "x64" : "x86") + ".dll"));
                Assert.Null(registry.Open(unknown + @"\Applications"));
            }
        }

        /// <summary>
        /// Checks the four values in one comparison, with LOADCTRLS and MANAGED required to be
        /// DWORDs rather than strings; the key passed in is disposed here.
        /// </summary>
        private static void AssertEntry(RegistryKey entry, string loader)
        {
            using (entry)
            {
                Assert.Equal(new object[] { "RapidPad Support for AutoCAD", 2, 1, loader },
                    new[] { "DESCRIPTION", "LOADCTRLS", "MANAGED", "LOADER" }.Select(name => entry.GetValue(name)));
                Assert.Equal(RegistryValueKind.DWord, entry.GetValueKind("LOADCTRLS"));
                Assert.Equal(RegistryValueKind.DWord, entry.GetValueKind("MANAGED"));
            }
        }

        [Fact]
        public void AutoCadUninstallRemovesTheRapidPadEntriesAndLeavesTheRestAlone()
        {
            using (var registry = new TestRegistry())
            {
                var user2015 = User + @"AutoCAD\R20.0\ACAD-E001:409";
                var other2014 = Machine + @"AutoCAD\R19.1\ACAD-D001:409";
                foreach (var instance in new[] { Full2013, Light2013, user2015 })
                    registry.Add(instance + RapidPad, "LOADER", "RapidPad.dll", "MANAGED", 1);
                // Other entries sit beside one of the three entries and under an instance that has
                // none.
                registry.Add(Full2013 + @"\Applications\Other", "LOADER", "Other.dll");
                registry.Add(other2014 + @"\Applications\Other", "LOADER", "Other.dll");

                TestRegistry.Container().Resolve<AutoCadInstallationHandler>().Uninstall();

                foreach (var instance in new[] { Full2013, Light2013, user2015 })
                    Assert.Null(registry.Open(instance + RapidPad));
                // Other entries keep their LOADER value whether or not their instance had the
                // RapidPad entry.
                foreach (var instance in new[] { Full2013, other2014 })
                    using (var other = registry.Open(instance + @"\Applications\Other"))
                        Assert.Equal("Other.dll", other.GetValue("LOADER"));
            }
        }

        [Fact]
        public void HelperProgramWritesListsAndDeletesTheManifestOfEachSupportedRevit()
        {
            using (var registry = new TestRegistry())
            {
                // AddRevit only records the folder in the registry, so the helper itself has to
                // create it before it can write the manifest for 2014.
                var manifest = Path.Combine(registry.AddRevit("2014"), RevitInstanceHelper.AddInFileName);
                var unsupported = registry.AddRevit("2017");

                // /Install marks 2014 installed and leaves the unsupported 2017 alone; its folder
                // is never made.
                Assert.Equal(new[] { "Revit 2014 True True", "Revit 2017 False False" }, RunHelper("/Install"));
                // Children of the AddIn element, in document order: the name, the loader path in
                // the program files folder, the upper-case add-in id, the entry class, and a fixed
                // code.
                Assert.Equal(new[] { "RapidPad", Path.Combine(new ProgramFilesConfigurationFactory().GetPath(), "Ixletro.Client.BootLoader.Revit2014.dll"),
                        RevitInstanceHelper.AddInId.ToString().ToUpperInvariant(), "Ixletro.Client.BootLoader.Revit.RevitBootLoaderInitializer", "HTRP" },
                    XDocument.Load(manifest).Root.Element("AddIn").Elements().Select(e => e.Value));
                Assert.False(Directory.Exists(unsupported));

                // The upper-case /GETINSTANCES switch reports the same state and changes nothing.
                Assert.Equal(new[] { "Revit 2014 True True", "Revit 2017 False False" }, RunHelper("/GETINSTANCES"));
                // After /UnInstall, 2014 is still supported but no longer installed, and its
                // manifest is gone.
                Assert.Equal(new[] { "Revit 2014 True False", "Revit 2017 False False" }, RunHelper("/UnInstall"));
                Assert.False(File.Exists(manifest));
            }
        }

        private static string[] RunHelper(string arguments)
        {
            // Starts the helper itself rather than going through the handler, with its standard
            // output redirected.
            var start = new ProcessStartInfo(new RevitProcessHelper().GetProcessFilename(), arguments) { RedirectStandardOutput = true, UseShellExecute = false };
            using (var process = Process.Start(start))
            {
                // All output is read before WaitForExit, so a full pipe cannot block the helper.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                // The output is the result file's path alone, with no newline after it.
                var result = JsonConvert.DeserializeObject<RevitProcessOutput>(File.ReadAllText(output));
                return result.Items.Select(Describe).OrderBy(d => d).ToArray();
            }
        }

        [Fact]
        public void RevitHandlerReadsTheHelpersResultAndGivesTheEmptyOneWhenTheHelperFails()
        {
            using (var registry = new TestRegistry())
            {
                registry.AddRevit("2015");
                var handler = TestRegistry.Container().Resolve<RevitInstallationHandler>();

                // The handler's Install returns the helper's parsed listing.
                Assert.Equal("Revit 2015 True True", Describe(handler.Install().Items.Single()));

                // A product without an add-in folder makes the helper exit with an error.
                registry.AddRevit("2016", withAddInFolder: false);
                // Assert.Same checks identity, so the failure must give the shared Empty instance
                // and not a new, equal one.
                Assert.Same(RevitProcessOutput.Empty, handler.GetRevitInstances());
            }
        }

        [Fact]
        public void RevitHandlerStopsAHelperThatTakesLongerThanItsWait()
        {
            using (var registry = new TestRegistry())
            {
                // Writing the manifest into a pipe that nobody reads keeps the helper waiting.
                var manifest = Path.Combine(registry.AddRevit("2015"), RevitInstanceHelper.AddInFileName);
                // mkfifo does not create parent folders, so the folder is made first; the named
                // pipe then sits at the manifest's path.
                Directory.CreateDirectory(Path.GetDirectoryName(manifest));
                Process.Start("mkfifo", "\"" + manifest + "\"").WaitForExit();

                // Install gives Empty once its wait runs out.
                Assert.Same(RevitProcessOutput.Empty, TestRegistry.Container().Resolve<RevitInstallationHandler>().Install());
                // Within 5 seconds, no process under /proc may have the helper's file name in its
                // command line.
                Assert.True(SpinWait.SpinUntil(() => !Directory.GetDirectories("/proc").Any(HelperRunsIn), 5000));
            }
        }

        private static bool HelperRunsIn(string processFolder)
        {
            try
            {
                // cmdline holds the arguments separated by NUL bytes, and Contains finds the name
                // anywhere in it; a process that ends during the scan makes the read throw, and
                // that counts as not running.
                return File.ReadAllText(Path.Combine(processFolder, "cmdline")).Contains(RevitProcessHelper.ProcessFilename);
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
