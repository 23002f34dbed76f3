/*
 * Chooses the boot-loader DLL name for an AutoCAD instance from its version key. It fills a fixed
 * name pattern with a year and, for three versions, a bitness suffix. Bitness is asked of the
 * program-files configuration factory. Each chosen name is logged before it is returned.
 */
using System;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Logging;
using Ixletro.Client.Core.Contracts;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
    public class BootLoaderFilenameFactory : IBootLoaderFilenameFactory
    {
        private readonly ILogger _logger;
        private readonly IProgramFilesConfigurationFactory _programFilesConfigurationFactory;
        /// <summary>
        /// {0} takes a year, optionally with a bitness suffix. For example, "2010_x86" gives
        /// Ixletro.Client.BootLoader.AutoCAD2010_x86.dll.
        /// </summary>
        private const string FilenameFormat = "Ixletro.Client.BootLoader.AutoCAD{0}.dll";

        public BootLoaderFilenameFactory(ILogger logger, IProgramFilesConfigurationFactory programFilesConfigurationFactory)
        {
            _logger = logger;
            _programFilesConfigurationFactory = programFilesConfigurationFactory;
        }

        /// <summary>
        /// Maps a version key to a loader file name. For example, AutoCad2021 gives
        /// Ixletro.Client.BootLoader.AutoCAD2021.dll. Unknown and keys older than 2007 fall through
        /// to the exception.
        /// </summary>
        public string GetFilename(AutoCadInstance instance)
        {
            // Version must already be set on the instance, or reading its key throws before any
            // mapping. Each check is an exact equality test, so the newest-first order does not
            // change the result.
            var key = instance.Version.Key;
            if (key == Version.VersionKey.AutoCad2024)
                return BuildFilename("2024", key);
            if (key == Version.VersionKey.AutoCad2023)
                return BuildFilename("2023", key);
            if (key == Version.VersionKey.AutoCad2022)
                return BuildFilename("2022", key);
            if (key == Version.VersionKey.AutoCad2021)
                return BuildFilename("2021", key);
            if (key == Version.VersionKey.AutoCad2020)
                return BuildFilename("2020", key);
            if (key == Version.VersionKey.AutoCad2019)
                return BuildFilename("2019", key);
            if (key == Version.VersionKey.AutoCad2018)
                return BuildFilename("2018", key);
            if (key == Version.VersionKey.AutoCad2017)
                return BuildFilename("2017", key);
            if (key == Version.VersionKey.AutoCad2016)
                return BuildFilename("2016", key);
            if (key == Version.VersionKey.AutoCad2015)
                return BuildFilename("2015", key);
            if (key == Version.VersionKey.AutoCad2014)
                return BuildFilename("2014", key);
            if (key == Version.VersionKey.AutoCad2013)
                return BuildFilename("2013", key);
            if (key == Version.VersionKey.AutoCad2012)
                return BuildFilename("2012", key);
            if (key == Version.VersionKey.AutoCad2011)
                return BuildFilename("2011", key);

            // Only 2008, 2009 and 2010 get a separate file per operating system bitness. For
            // example, 2009 on a 64-bit system gives
            // Ixletro.Client.BootLoader.AutoCAD2009_x64.dll.
            if (key == Version.VersionKey.AutoCad2010)
            {
                if (Is64Bit())
                    return BuildFilename("2010_x64", key);

                return BuildFilename("2010_x86", key);
            }

            if (key == Version.VersionKey.AutoCad2009)
                if (Is64Bit())
                    return BuildFilename("2009_x64", key);
                else
                    return BuildFilename("2009_x86", key);

            if (key == Version.VersionKey.AutoCad2008)
                if (Is64Bit())
                    return BuildFilename("2008_x64", key);
                else
                    return BuildFilename("2008_x86", key);

            if (key == Version.VersionKey.AutoCad2007)
                return BuildFilename("2007", key);

            // The message names the key, so the failing version shows in logs. The type is the
            // base Exception, so callers can only catch it generally.
            throw new Exception($"Invalid AutoCad Version {instance.Version.Key}. Cannot determine filename for bootloader");
        }

        /// <summary>
        /// Asked anew on each call. One 2010 lookup queries the factory twice: once to choose the
        /// suffix and again in the log line.
        /// </summary>
        private bool Is64Bit()
        {
            return _programFilesConfigurationFactory.IsOperationSystem64Bit();
        }

        private string BuildFilename(string version, Version.VersionKey key)
        {
            var filename = string.Format(FilenameFormat, version);

            // Bitness is logged for every version, including those whose file name ignores it.
            _logger.Info($"inside IBootLoaderFilenameFactory, using filename {filename} for version {key}, 64bit {Is64Bit()}");
            return filename;
        }
    }
}
