/*
 * Builds RapidPad folder paths under the per-user roaming application data folder and the
 * machine-wide application data folder.
 */
namespace Ixletro.Client.Core.Configuration
{
    using System;
    using System.IO;
    using Contracts;

    public class ConfigurationPathFactory : IConfigurationPathFactory
    {
        /// <summary>
        /// ProgramFilesConfigurationFactory uses this for the install folder too, so renaming it
        /// moves all three paths.
        /// </summary>
        public const string FolderName = "RapidPad";

        public string GetUserConfigurationPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), FolderName);
        }

        public string GetSystemConfigurationPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), FolderName);
        }
    }
}
