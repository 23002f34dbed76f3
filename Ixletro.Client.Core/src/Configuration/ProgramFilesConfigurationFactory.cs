namespace Ixletro.Client.Core.Configuration
{
    using System;
    using System.IO;
    using Contracts;

    public class ProgramFilesConfigurationFactory : IProgramFilesConfigurationFactory
    {
        /// <summary>
        /// The installer is 32-bit, so on a 64-bit system it installs under Program Files (x86).
        /// </summary>
        public string GetPath()
        {
            var programFiles = IsOperationSystem64Bit()
                ? Environment.SpecialFolder.ProgramFilesX86
                : Environment.SpecialFolder.ProgramFiles;
            return Path.Combine(Environment.GetFolderPath(programFiles), ConfigurationPathFactory.FolderName);
        }

        public bool IsOperationSystem64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
