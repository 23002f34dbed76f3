namespace Ixletro.Client.Core.Configuration
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Net;
    using Contracts;
    using Contracts.Services;

    /// <summary>
    /// Packages the log files of the user's configuration folder into one zip archive and posts
    /// it to the site's diagnostics address, reporting each step through StatusChanged.
    /// </summary>
    public class DiagnosticPackageHandler
    {
        public const string UploadPath = "/RapidPad/Diagnostics";

        private readonly IConfigurationPathFactory _configurationPathFactory;
        private readonly IWebsiteDomainFactory _websiteDomainFactory;

        public event Action<string> StatusChanged;

        public DiagnosticPackageHandler(IConfigurationPathFactory configurationPathFactory, IWebsiteDomainFactory websiteDomainFactory)
        {
            _configurationPathFactory = configurationPathFactory;
            _websiteDomainFactory = websiteDomainFactory;
        }

        /// <summary>
        /// Throws when the package cannot be made or the site does not accept it.
        /// </summary>
        public void Send()
        {
            UpdateStatus("Collecting log files...");
            var logFolder = Path.Combine(_configurationPathFactory.GetUserConfigurationPath(), "Logs");
            var logFiles = Directory.Exists(logFolder) ? Directory.GetFiles(logFolder) : new string[0];

            UpdateStatus(string.Format("Packaging {0} log file(s)...", logFiles.Length));
            byte[] package;
            using (var memory = new MemoryStream())
            {
                using (var archive = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    foreach (var logFile in logFiles)
                    {
                        // The logger may still be writing to the file.
                        using (var source = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (var target = archive.CreateEntry(Path.GetFileName(logFile)).Open())
                        {
                            source.CopyTo(target);
                        }
                    }
                }

                package = memory.ToArray();
            }

            UpdateStatus("Sending diagnostics...");
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/zip";
                client.UploadData(_websiteDomainFactory.GetDomain() + UploadPath, package);
            }

            UpdateStatus("Diagnostics sent.");
        }

        private void UpdateStatus(string message)
        {
            if (StatusChanged != null)
                StatusChanged(message);
        }
    }
}
