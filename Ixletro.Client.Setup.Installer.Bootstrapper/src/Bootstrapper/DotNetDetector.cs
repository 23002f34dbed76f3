using Microsoft.Win32;

namespace Ixletro.Client.Setup.Bootstrapper
{
    /// <summary>
    /// Reads the installed .NET Framework 4.x release number from the registry.
    /// </summary>
    public class DotNetDetector
    {
        public const string NetFramework4Key = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";

        /// <summary>
        /// The lowest release number of .NET Framework 4.5.1.
        /// </summary>
        public const int NetFramework451Release = 378675;

        public bool HasDotNet451()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(NetFramework4Key))
            {
                var release = key == null ? null : key.GetValue("Release") as int?;
                return release >= NetFramework451Release;
            }
        }
    }
}
