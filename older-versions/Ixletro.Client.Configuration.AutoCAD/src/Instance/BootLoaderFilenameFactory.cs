/*
 * Picks the boot loader DLL filename for an AutoCAD instance from its version key. Most versions
 * map to the year alone, while 2008, 2009 and 2010 also take an _x64 or _x86 suffix chosen by
 * IsOperationSystem64Bit. The result is a bare filename; AutoCadInstaller joins it with the
 * program folder.
 */
using System;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Version;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Logging;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
    public class BootLoaderFilenameFactory : IBootLoaderFilenameFactory
    {
        private readonly ILogger _logger;
        private readonly IProgramFilesConfigurationFactory _programFilesConfigurationFactory;

        private const string FilenameFormat = @"Ixletro.Client.BootLoader.AutoCAD{0}.dll";

        public BootLoaderFilenameFactory(ILogger logger, IProgramFilesConfigurationFactory programFilesConfigurationFactory)
        {
            _logger = logger;
            _programFilesConfigurationFactory = programFilesConfigurationFactory;
        }

        /// <summary>
        /// Checks the key against 2016 down to 2007 in turn. Any other key, including Unknown and
        /// 2002 to 2006, falls through to the exception at the end. For example, AutoCad2010 with
        /// IsOperationSystem64Bit true returns Ixletro.Client.BootLoader.AutoCAD2010_x64.dll.
        /// </summary>
        public string GetFilename(AutoCadInstance instance)
        {
            var version = instance.Version.Key;

            if (version == VersionKey.AutoCad2016)
            {
                return BuildFilename("2016", version);
            }
            else if (version == VersionKey.AutoCad2015)
            {
                return BuildFilename("2015", version);
            }
            else if (version == VersionKey.AutoCad2014)
            {
                return BuildFilename("2014", version);
            }
            else if (version == VersionKey.AutoCad2013)
            {
                return BuildFilename("2013", version);
            }
            else if (version == VersionKey.AutoCad2012)
            {
                return BuildFilename("2012", version);
            }
            else if (version == VersionKey.AutoCad2011)
            {
                return BuildFilename("2011", version);
            }
            else if (version == VersionKey.AutoCad2010)
            {
                // 2010 bootloader filename depends on what architecture AutoCAD is executing on.
                if (Is64Bit())
                {
                    return BuildFilename("2010_x64", version);
                }
                else
                {
                    return BuildFilename("2010_x86", version);
                }
            }
            else if (version == VersionKey.AutoCad2009)
            {
                // 2009 bootloader filename depends on what architecture AutoCAD is executing on.
                if (Is64Bit())
                {
                    return BuildFilename("2009_x64", version);
                }
                else
                {
                    return BuildFilename("2009_x86", version);
                }
            }
            else if (version == VersionKey.AutoCad2008)
            {
                // 2008 bootloader filename depends on what architecture AutoCAD is executing on.
                if (Is64Bit())
                {
                    return BuildFilename("2008_x64", version);
                }
                else
                {
                    return BuildFilename("2008_x86", version);
                }
            }
            else if (version == VersionKey.AutoCad2007)
            {
                return BuildFilename("2007", version);
            }

            // The plain Exception propagates to the caller; AutoCadInstaller does not catch it.
            throw new Exception($"Invalid AutoCad Version {instance.Version.Key}. Cannot determine filename for bootloader");
        }

        /// <summary>
        /// Bitness comes from IsOperationSystem64Bit on the program files configuration, and
        /// BuildFilename calls it again for its log line.
        /// </summary>
        private bool Is64Bit()
        {
            return _programFilesConfigurationFactory.IsOperationSystem64Bit();
        }

        // Builds the dll filename from the appropriate format string and version code
        private string BuildFilename(string version, VersionKey key)
        {
            // e.g. "2009_x86" gives Ixletro.Client.BootLoader.AutoCAD2009_x86.dll.
            var filename = string.Format(FilenameFormat, version);
            // The key parameter is used only in this log message.
            _logger.Info($"inside IBootLoaderFilenameFactory, using filename {filename} for version {key}, 64bit {Is64Bit()}");
            return filename;
        }
    }
}
