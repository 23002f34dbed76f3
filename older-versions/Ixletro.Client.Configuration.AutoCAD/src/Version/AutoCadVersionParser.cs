/*
 * Sets the Version of each AutoCAD instance by reading the product id character from its registry
 * key name. GetVersions builds the lookup table and the Unknown fallback lazily. A key that does
 * not fit the "ACAD-<id...>:<locale>" shape, or whose id is not in the table, gets the Unknown
 * version.
 */
using System;
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Instance;

namespace Ixletro.Client.Configuration.AutoCAD.Version
{
    public class AutoCadVersionParser : IAutoCadVersionParser
    {
        public void Parse(IList<AutoCadInstance> instances)
        {
            // Needed before ParseInternal because it creates _unknownVersion, which every fallback
            // path assigns.
            GetVersions();

            foreach (var instance in instances)
            {
                ParseInternal(instance);
            }
        }

        private IList<AutoCadVersion> _versions;

        private IList<AutoCadVersion> GetVersions()
        {
            if (_versions != null)
            {
                return _versions;
            }

            // Supported is false here, so AutoCadInstaller skips any instance that falls back to
            // it.
            _unknownVersion = new AutoCadVersion(VersionKey.Unknown, "-", "Unknown AutoCAD Version", false);

            //This information found here.
            //http://www.autodesk.com/techpubs/autocad/acad2000/dxf/productid__code_values.htm

            //It should be stated all registries are similar in that they have a syntax like this..
            //ACAD-7001:409
            //Where the ID is the digit after the "-" character, then "x007" for 2007, "x008" for 2008 and so on.
            //The second group of Characters after the ':' seem specific to the autocad install localization, language etc.
            _versions = new List<AutoCadVersion>();
            // Ids run from 1 to 9 and then use letters. "C" is not in the table, so a key with
            // that id resolves to Unknown. Supported is true for 2007 through 2016.
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2002, "1", "AutoCAD 2002", false));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2004, "2", "AutoCAD 2004", false));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2005, "3", "AutoCAD 2005", false));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2006, "4", "AutoCAD 2006", false));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2007, "5", "AutoCAD 2007", true));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2008, "6", "AutoCAD 2008", true));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2009, "7", "AutoCAD 2009", true));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2010, "8", "AutoCAD 2010", true));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2011, "9", "AutoCAD 2011", true));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2012, "A", "AutoCAD 2012", true));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2013, "B", "AutoCAD 2013", true));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2014, "D", "AutoCAD 2014", true));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2015, "E", "AutoCAD 2015", true));
            _versions.Add(new AutoCadVersion(VersionKey.AutoCad2016, "F", "AutoCAD 2016", true));

            return _versions;
        }

        private bool IsSupportedVersion(AutoCadVersion version)
        {
            return version.Key == VersionKey.AutoCad2007 ||
                   version.Key == VersionKey.AutoCad2008 ||
                   version.Key == VersionKey.AutoCad2009 ||
                   version.Key == VersionKey.AutoCad2010 ||
                   version.Key == VersionKey.AutoCad2011 ||
                   version.Key == VersionKey.AutoCad2012 ||
                   version.Key == VersionKey.AutoCad2013 ||
                   version.Key == VersionKey.AutoCad2014 ||
                   version.Key == VersionKey.AutoCad2015;
        }

        private AutoCadVersion _unknownVersion;

        private void ParseInternal(AutoCadInstance instance)
        {
            string registryKey = instance.RegistryKey;
            // Only the last path segment is the key name, so "...\AutoCAD\X\ACAD-7001:409" leaves
            // "ACAD-7001:409". A key with no backslash is used whole.
            int lastSeparatorIndex = instance.RegistryKey.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase);
            if (lastSeparatorIndex > -1)
            {
                registryKey = registryKey.Substring(lastSeparatorIndex + 1);
            }

            //The registryKey should be a form of "ACAD-####:###"
            if (registryKey.IndexOf("ACAD-", StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                instance.Version = _unknownVersion;
                return;
            }

            registryKey = registryKey.Substring(5); //Skip the first 5 characters "ACAD-"

            //The registryKey should be a form of "ACAD-####:###"
            var colonIndex = registryKey.IndexOf(":", StringComparison.InvariantCultureIgnoreCase);
            if (colonIndex == -1)
            {
                instance.Version = _unknownVersion;
                return;
            }

            //break into two parts based on colon.
            //first part is ########, second part is ###

            string acadVersion = registryKey.Substring(0, colonIndex);
            // Fewer than three characters before the colon counts as malformed, so "ACAD-70:409"
            // gives Unknown.
            if (acadVersion.Length < 3)
            {
                instance.Version = _unknownVersion;
                return;
            }

            //Get the first character from acadVersion
            string productId = acadVersion.Substring(0, 1);

            // Trace: "7001" gives productId "7", which matches AutoCAD 2009; the characters after
            // the first one are ignored.
            AutoCadVersion version = null;
            foreach (var availableVersion in GetVersions())
            {
                // The comparison ignores case, so "a" and "A" both match AutoCAD 2012. The first
                // match ends the search.
                if (availableVersion.ProductId.Equals(productId, StringComparison.InvariantCultureIgnoreCase))
                {
                    version = availableVersion;
                    break;
                }
            }

            if (version == null)
            {
                instance.Version = _unknownVersion;
                return;
            }

            instance.Version = version;
        }
    }
}
