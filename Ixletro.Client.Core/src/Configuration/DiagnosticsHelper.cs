namespace Ixletro.Client.Core.Configuration
{
    using System;
    using System.IO;
    using System.Linq;
    using Contracts;

    /// <summary>
    /// Tells whether the user lets RapidPad send diagnostics on its own: the line
    /// AllowSendingDiagnostics=true in Settings.ini of the user's configuration folder.
    /// </summary>
    public class DiagnosticsHelper
    {
        public const string SettingsFilename = "Settings.ini";
        public const string AllowSendingDiagnosticsSetting = "AllowSendingDiagnostics=true";

        private readonly IConfigurationPathFactory _configurationPathFactory;

        public DiagnosticsHelper(IConfigurationPathFactory configurationPathFactory)
        {
            _configurationPathFactory = configurationPathFactory;
        }

        public bool DoesAllowSendingDiagnostics()
        {
            var settings = Path.Combine(_configurationPathFactory.GetUserConfigurationPath(), SettingsFilename);
            return File.Exists(settings) && File.ReadAllLines(settings).Any(line =>
                line.Replace(" ", string.Empty).Equals(AllowSendingDiagnosticsSetting, StringComparison.OrdinalIgnoreCase));
        }
    }
}
