/*
 * Sets Version on each AutoCAD instance from the last segment of its registry key. The segment
 * must start with the instance's AutoCadRegistryKeyPrefix and contain a colon. The first character
 * after the prefix picks an entry from a fixed table. Any failure gives a shared unknown version
 * marked unsupported, which AutoCadInstaller.Install then refuses.
 */
using System;
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Instance;

namespace Ixletro.Client.Configuration.AutoCAD.Version
{
	public class AutoCadVersionParser : IAutoCadVersionParser
	{
		private IList<AutoCadVersion> _versions;
		private AutoCadVersion _unknownVersion;
		public void Parse(IList<AutoCadInstance> instances)
		{
			GetVersions();

			foreach (var instance in instances)
			{
				ParseInternal(instance);
			}
		}

		/// <summary>
		/// The table is built once and cached. This also creates _unknownVersion, so Parse calls it
		/// before ParseInternal runs. All product ids are distinct, and C has no entry.
		/// </summary>
		private IList<AutoCadVersion> GetVersions()
		{
			if (_versions != null)
				return _versions;

			_unknownVersion = new AutoCadVersion(VersionKey.Unknown, "-", "Unknown AutoCAD Version", false);
			_versions = new List<AutoCadVersion>();
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2010, "8", "AutoCAD 2010", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2011, "9", "AutoCAD 2011", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2012, "A", "AutoCAD 2012", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2013, "B", "AutoCAD 2013", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2014, "D", "AutoCAD 2014", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2015, "E", "AutoCAD 2015", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2016, "F", "AutoCAD 2016", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2017, "0", "AutoCAD 2017", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2018, "1", "AutoCAD 2018", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2019, "2", "AutoCAD 2019", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2020, "3", "AutoCAD 2020", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2021, "4", "AutoCAD 2021", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2022, "5", "AutoCAD 2022", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2023, "6", "AutoCAD 2023", true));
			_versions.Add(new AutoCadVersion(VersionKey.AutoCad2024, "7", "AutoCAD 2024", true));

			return _versions;
		}

		/// <summary>
		/// Example: with the prefix removed, a last segment of F001:40C gives F001 before the
		/// colon, whose first character F matches AutoCAD 2016. E01:40C works the same way, while
		/// F1:40C is too short and becomes unknown.
		/// </summary>
		private void ParseInternal(AutoCadInstance instance)
		{
			var registryKey = instance.RegistryKey;

			// If there is no backslash, the whole key is taken as the segment.
			var lastSeparatorIndex = instance.RegistryKey.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase);

			if (lastSeparatorIndex > -1)
				registryKey = registryKey.Substring(lastSeparatorIndex + 1);

			// Any position other than 0, including not found, counts as no match.
			var prefixIndex = registryKey.IndexOf(instance.AutoCadRegistryKeyPrefix, StringComparison.InvariantCultureIgnoreCase);

			if (prefixIndex != 0)
			{
				instance.Version = _unknownVersion;
				return;
			}

			registryKey = registryKey.Substring(instance.AutoCadRegistryKeyPrefix.Length);

			var acadVersionSeparatorIndex = registryKey.IndexOf(":", StringComparison.InvariantCultureIgnoreCase);

			if (acadVersionSeparatorIndex == -1)
			{
				instance.Version = _unknownVersion;
				return;
			}

			var acadVersion = registryKey.Substring(0, acadVersionSeparatorIndex);

			if (acadVersion.Length < 3)
			{
				instance.Version = _unknownVersion;
				return;
			}

			var productId = acadVersion.Substring(0, 1);

			AutoCadVersion version = null;

			foreach (var availableVersion in GetVersions())
			{
				// The comparison ignores case, so a lower-case a matches the 2012 entry.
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
