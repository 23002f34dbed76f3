/*
 * Recorders for what the add-in asks of its collaborators. AppLink answers the sync check from a
 * settable flag and logs each window request and message box as a string in Calls. WebLinks
 * records each opened link type, or throws a preset exception. Log reads the log file, so a test
 * can take a character offset before acting and then read only the text appended after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.Core.Communication;
using Ixletro.Client.Core.Contracts.Services;
using Ixletro.Core.Domain;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixletro.Revit.Tests
{
    /// <summary>
    /// Plays the link to the companion app and the user: records the windows asked for and the
    /// messages shown.
    /// </summary>
    public class AppLink : IClientAppResolver, IClientAppClientProxy, IUserNotificationHelper
    {
        /// <summary>
        /// Returned by IsInSync; a test flips it between command runs to choose between the
        /// not-running message and the window request.
        /// </summary>
        public bool InSync;

        public List<string> Calls { get; } = new List<string>();

        /// <summary>
        /// Handlers are discarded, so this event is never raised.
        /// </summary>
        public event EventHandler SyncStatusChanged { add { } remove { } }

        public bool IsInSync() => InSync;

        public void ShowSettingsWindow(IntPtr mainWindowHandle) => Calls.Add($"Settings {mainWindowHandle}");

        public void ShowAboutWindow(IntPtr mainWindowHandle) => Calls.Add($"About {mainWindowHandle}");

        public void ShowCommandsWindow(IntPtr mainWindowHandle) => Calls.Add($"Commands {mainWindowHandle}");

        public void ShowMessageBox(string message) => Calls.Add(message);

        public void Initialize() { }

        public void Dispose() { }

        public void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType commandType, PluginCommunicationType communicationType) { }

        public void UnregisterInstance(Guid instanceId) { }

        public string Heartbeat() => null;
    }

    public class WebLinks : IWebLinkHelper
    {
        /// <summary>
        /// When set, Open throws it before recording anything, so Opened holds only opens that
        /// succeeded.
        /// </summary>
        public Exception Fails;

        public List<WebLinkTypes> Opened { get; } = new List<WebLinkTypes>();

        public void Open(WebLinkTypes type)
        {
            if (Fails != null)
                throw Fails;
            Opened.Add(type);
        }
    }

    /// <summary>
    /// The log file the embedded log4net configuration writes.
    /// </summary>
    public static class Log
    {
        private static readonly string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RapidPad", "Logs", "RapidPad.log");

        public static int Mark() => Text().Length;

        public static string Since(int mark)
        {
            var text = Text();
            // If the file has shrunk below the mark, for example a mark of 500 against a
            // 120-character file, the whole text is returned instead of throwing.
            return text.Length >= mark ? text.Substring(mark) : text;
        }

        /// <summary>
        /// A missing file reads as empty, so Mark then gives 0.
        /// </summary>
        private static string Text() => File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
    }
}
