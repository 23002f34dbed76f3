/*
 * Checks two behaviours of the 2017 boot loader inside the test process: the version file kept by
 * ConfigurationStateHelper, and how often ConfigurationHandler retries the help panel search
 * before it logs an error. The class implements ILog4NetConfigurator, so every logger built from
 * it writes to the one static MemoryAppender. It also implements IConfigurationPathFactory, so the
 * state file goes under a temp folder that belongs to this test instance. Errors keeps only
 * Error-level events, so the retry test clears the appender first to drop events that earlier
 * tests left there.
 */
extern alias acad2017;
using System;
using System.IO;
using System.Linq;
using Ixletro.Client.AutoCAD.Core.Configuration;
using Ixletro.Client.BootLoader.Core.ErrorHandling;
using Ixletro.Client.Core.Configuration;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Logging;
using Ixletro.Client.Logging.Contracts;
using log4net.Appender;
using log4net.Config;
using Xunit;
using ConfigurationHandler = acad2017::Ixletro.Client.BootLoader.AutoCAD.ConfigurationHandler;
using AutoCadVersionInfo = acad2017::Ixletro.Client.BootLoader.AutoCAD.AutoCadVersionInfo;

namespace Ixletro.AutoCAD.Tests
{
    /// <summary>
    /// The rules the menu set-up rests on, in this process; log lines go to memory.
    /// </summary>
    public class RuleTests : ILog4NetConfigurator, IConfigurationPathFactory
    {
        /// <summary>
        /// Static, so all loggers made in any test share one appender; xUnit builds a new class
        /// instance for each test, so events pile up across tests unless they are cleared.
        /// </summary>
        private static readonly MemoryAppender Log = new MemoryAppender();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "acad-rules-" + Guid.NewGuid().ToString("N"));

        public void Configure() => BasicConfigurator.Configure(Log);

        public string GetUserConfigurationPath() => _folder;

        /// <summary>
        /// Any request for the system path throws NotSupportedException, so a code path that asked
        /// for it would fail instead of reading a real system folder.
        /// </summary>
        public string GetSystemConfigurationPath() => throw new NotSupportedException();

        /// <summary>
        /// Rendered text of Error-level events only, in the order the appender holds them; the
        /// retry test compares this whole array with a single message.
        /// </summary>
        private string[] Errors => Log.GetEvents().Where(e => e.Level == log4net.Core.Level.Error).Select(e => e.RenderedMessage).ToArray();

        [Fact]
        public void StateIsCurrentOnlyWhenItsFileHoldsThisVersion()
        {
            var state = new ConfigurationStateHelper(this, new AutoCadVersionInfo(), new ErrorHandler(new DefaultLog4NetLogger(this)), new AppVersionFactory());
            // The file the helper is expected to write for this release, inside the per-instance
            // folder.
            var file = Path.Combine(_folder, "CuiState", "version_2017.json");
            try
            {
                // Before any save, neither the folder nor the file exists, so no current state is
                // reported.
                Assert.False(state.HasCurrent());
                state.SaveCurrentVersion();
                // The saved file is a one-field JSON object holding the AppVersionFactory version,
                // with no spaces.
                Assert.Equal("{\"Version\":\"" + new AppVersionFactory().Get() + "\"}", File.ReadAllText(file));
                Assert.True(state.HasCurrent());
                // Any other version string counts as not current; so does a JSON null below, which
                // must give false rather than throw.
                File.WriteAllText(file, "{\"Version\":\"0.9.0.0\"}");
                Assert.False(state.HasCurrent());
                File.WriteAllText(file, "null");
                Assert.False(state.HasCurrent());
            }
            finally
            {
                // Recursive, because the file sits in a subfolder; it runs even when an assertion
                // fails.
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void HelpPanelSearchIsRetriedThreeTimesAndTheFourthFailureLogged()
        {
            // The stand-in's ribbon is empty in this process, and with no open drawing a retry
            // stays queued; each call below stands for one attempt.
            Log.Clear();
            // The typed logger and the ErrorHandler both log through this class, so their output
            // reaches the shared appender.
            var handler = new ConfigurationHandler(null, new BaseTypedLog4NetLogger<ConfigurationHandler>(this), null, new ErrorHandler(new DefaultLog4NetLogger(this)), null, null);
            // Attempts one to three must each leave the error list empty.
            for (var attempt = 1; attempt <= 3; attempt++)
            {
                handler.SetupHelpFilenames(false);
                Assert.Empty(Errors);
            }
            handler.SetupHelpFilenames(false);
            // The fourth call logs exactly one Error event, and its text gives the attempt count
            // as 4.
            Assert.Equal(new[] { "Couldn't find RapidPad toolbar using AdWindows.dll. Failed in 4 attempts..." }, Errors);
        }
    }
}
