/*
 * Describes one AutoCAD installation found in the registry. The full key path and profile flag are
 * fixed at construction. Version, locale and the client-install flags are filled in later by the
 * parsers and the installer. It exposes these through IPlugin, building the display name from the
 * version plus an LT suffix.
 */
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Locale;
using Ixletro.Client.Configuration.AutoCAD.Version;
using Ixletro.Core.Domain;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
    public class AutoCadInstance : IPlugin
    {
        /// <summary>
        /// Child registry keys that name an instance must start with this prefix. "ACADLT-" does
        /// not start with "ACAD-", so full and LT scans never pick up each other's keys.
        /// </summary>
        internal static string GetAutoCadRegistryKeyPrefix(bool isLight)
            => isLight ? "ACADLT-" : "ACAD-";

        public AutoCadInstance(string registryKey, bool isUserProfile)
        {
            RegistryKey = registryKey;
            IsUserProfile = isUserProfile;
        }

        public string RegistryKey { get; }
        /// <summary>
        /// Null until the version parser runs. DisplayName and Supported dereference it, so they
        /// must not be read before then.
        /// </summary>
        public AutoCadVersion Version { get; set; }
        public AutoCadLocale Locale { get; set; }
        public bool ClientAlreadyInstalled { get; set; }
        public bool ShouldInstallClient { get; set; }
        public bool IsUserProfile { get; }
        /// <summary>
        /// LT edition is detected by "LT" anywhere in the full key path, matched in any case (Mono's
        /// registry gives key names in lower case).
        /// </summary>
        public bool IsLight => RegistryKey.IndexOf("LT", System.StringComparison.InvariantCultureIgnoreCase) != -1;
        internal string AutoCadRegistryKeyPrefix => GetAutoCadRegistryKeyPrefix(IsLight);

        #region IPlugin

        public string DisplayName => Version.DisplayName + (IsLight ? " LT" : string.Empty);
        public CommandType Type => CommandType.AutoCAD;
        public bool Supported => Version.Supported;
        public bool Installed => ClientAlreadyInstalled;

        #endregion
    }
}
