/*
 * Holds what is known about one AutoCAD registry entry: its key path, its version and locale once
 * parsed, and two flags for the client's install state.
 */
using Ixletro.Client.Configuration.AutoCAD.Locale;
using Ixletro.Client.Configuration.AutoCAD.Version;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
    public class AutoCadInstance
    {
        public string RegistryKey { get; set; }
        public AutoCadVersion Version { get; set; }
        public AutoCadLocale Locale { get; set; }

        public bool ClientAlreadyInstalled { get; set; }
        public bool ShouldInstallClient { get; set; }
    }
}
