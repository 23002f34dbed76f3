/*
 * Checks the rules under the registration jobs, each on its own. AutoCadVersionParser and
 * AutoCadLocaleParser read an instance key's last name, BootLoaderFilenameFactory names the loader
 * files, IAutoCadRegistryHelper handles a missing key, and ArgumentHelper matches command-line
 * switches. Most cases build their objects directly. The registry case resolves the helper from
 * the container over a TestRegistry and then reads the log file in the application data folder.
 */
using System;
using System.IO;
using Autofac;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Instance;
using Ixletro.Client.Configuration.AutoCAD.Locale;
using Ixletro.Client.Configuration.AutoCAD.Version;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Logging;
using Ixletro.Client.Setup.Revit;
using Xunit;

namespace Ixletro.Registration.Tests
{
    /// <summary>
    /// The rules the jobs rest on.
    /// </summary>
    public class RegistrationRuleTests
    {
        /// <summary>
        /// As these cases show, the release alone doesn't decide: under R19.0, ACAD-B1 and
        /// XACAD-B001 are unknown. A bad code after ':' leaves the version at 2013 and makes only
        /// the locale Unknown, and R24.3 still maps to 2024.
        /// </summary>
        [Theory]
        [InlineData(@"HKEY_LOCAL_MACHINE\software\autodesk\autocad\r19.0\acad-b001:409", "AutoCAD 2013", true, "LANG_ENGLISH")]
        [InlineData(@"HKEY_CURRENT_USER\software\autodesk\autocad lt\r21.0\acadlt-0001:410", "AutoCAD 2017 LT", true, "LANG_ITALIAN")]
        [InlineData(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R20.0\ACAD-E001:40C", "AutoCAD 2015", true, "LANG_FRENCH")]
        [InlineData(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R24.3\ACAD-7101:41A", "AutoCAD 2024", true, "LANG_SERBIAN")]
        [InlineData(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R99.0\ACAD-Z001:407", "Unknown AutoCAD Version", false, "LANG_GERMAN")]
        [InlineData(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R19.0\ACAD-B1:409", "Unknown AutoCAD Version", false, "LANG_ENGLISH")]
        [InlineData(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R19.0\XACAD-B001:4", "Unknown AutoCAD Version", false, "Unknown")]
        [InlineData(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R19.0\ACAD-B001:4XY", "AutoCAD 2013", true, "Unknown")]
        public void VersionAndLocaleComeFromTheLastKeyName(string key, string displayName, bool supported, string locale)
        {
            var instances = new[] { new AutoCadInstance(key, false) };

            // Version parsing runs before locale parsing; both fill fields of the same instance in
            // place.
            new AutoCadVersionParser().Parse(instances);
            new AutoCadLocaleParser().Parse(instances);

            Assert.Equal(new object[] { displayName, supported, locale },
                new object[] { instances[0].DisplayName, instances[0].Supported, instances[0].Locale.Name });
        }

        /// <summary>
        /// Gives a fixed answer; Is64Bit is a public field, so the test can flip it between calls.
        /// </summary>
        private class Bitness : IProgramFilesConfigurationFactory
        {
            public bool Is64Bit;
            public string GetPath() => "";
            public bool IsOperationSystem64Bit() => Is64Bit;
        }

        [Fact]
        public void BootLoaderFileNamesFollowTheVersionAndFor2008To2010TheBitness()
        {
            var bitness = new Bitness { Is64Bit = true };
            var factory = new BootLoaderFilenameFactory(Logger.DefaultLogger, bitness);
            // Builds an instance where only the version key varies; the other AutoCadVersion
            // arguments are fixed and not checked here.
            string Name(VersionKey key) => factory.GetFilename(new AutoCadInstance("k", false) { Version = new AutoCadVersion(key, "-", "", true) });

            Assert.Equal("Ixletro.Client.BootLoader.AutoCAD2024.dll", Name(VersionKey.AutoCad2024));
            Assert.Equal("Ixletro.Client.BootLoader.AutoCAD2011.dll", Name(VersionKey.AutoCad2011));
            // 2008 to 2010 take a bitness suffix, read at each call: 2010 gives _x64 while Is64Bit
            // is true, and 2009 and 2008 give _x86 after it is set to false; 2024, 2011 and 2007
            // have no suffix.
            Assert.Equal("Ixletro.Client.BootLoader.AutoCAD2010_x64.dll", Name(VersionKey.AutoCad2010));
            Assert.Equal("Ixletro.Client.BootLoader.AutoCAD2007.dll", Name(VersionKey.AutoCad2007));
            bitness.Is64Bit = false;
            Assert.Equal("Ixletro.Client.BootLoader.AutoCAD2009_x86.dll", Name(VersionKey.AutoCad2009));
            Assert.Equal("Ixletro.Client.BootLoader.AutoCAD2008_x86.dll", Name(VersionKey.AutoCad2008));
            // Assert.Throws requires the exact type, so 2006 and Unknown must throw the base
            // Exception and not a subclass.
            Assert.Throws<Exception>(() => Name(VersionKey.AutoCad2006));
            Assert.Throws<Exception>(() => Name(VersionKey.Unknown));
        }

        [Fact]
        public void AMissingSubKeyIsRetriedInThe32BitViewOnceAndThenGivesNull()
        {
            using (var registry = new TestRegistry())
            {
                registry.Add(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R19.0\ACAD-B001:409");
                var helper = TestRegistry.Container().Resolve<IAutoCadRegistryHelper>();
                var missing = Guid.NewGuid().ToString("N");

                // A full path with its hive prefix opens; the returned key is disposed here.
                using (var found = helper.GetAutoCadInstanceKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R19.0\ACAD-B001:409", false, false, false))
                    Assert.NotNull(found);
                Assert.Null(helper.GetAutoCadInstanceKey(@"SOFTWARE\Autodesk\AutoCAD\R19.0\" + missing, false, false, false));
                Assert.Null(helper.GetAutoCadInstanceKey(@"SOFTWARE\Autodesk\AutoCAD\R19.0\ACAD-B001:409", false, false, true));

                var log = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RapidPad", "Logs", "RapidPad.log"));
                var retry = $"could not open subkey {missing}, trying to use 32bit registry hive.";
                // Equal first and last indexes mean the retry line appears at most once, and the
                // next Contains proves that it appears.
                Assert.Equal(log.IndexOf(retry), log.LastIndexOf(retry));
                Assert.Contains(retry + Environment.NewLine, log);
                // The newline right after the key name keeps this from matching the retry line,
                // which goes on after the name.
                Assert.Contains($"could not open subkey {missing}" + Environment.NewLine, log);
            }
        }

        [Fact]
        public void SwitchesMatchWholeArgumentsInAnyCaseOnceInitialized()
        {
            var arguments = new ArgumentHelper();
            // Before Initialize, no switch is set and the joined text is empty.
            Assert.False(arguments.IsInstall() || arguments.IsUninstall() || arguments.IsGetInstances());
            Assert.Equal("", arguments.GetJoinedArguments());

            // Matching is case-insensitive and covers whole arguments: "uninstall" without a slash
            // and "/uninstallall" don't count as the uninstall switch.
            arguments.Initialize(new[] { "/Install", "uninstall", "/GETINSTANCES", "/uninstallall" });

            Assert.Equal(new[] { true, false, true }, new[] { arguments.IsInstall(), arguments.IsUninstall(), arguments.IsGetInstances() });
            // Every argument is lower-cased and joined with spaces, unmatched ones included.
            Assert.Equal("/install uninstall /getinstances /uninstallall", arguments.GetJoinedArguments());
        }
    }
}
