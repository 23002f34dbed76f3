namespace Ixletro.Client.Core.Registry
{
    using Microsoft.Win32;

    public static class RegistryExtensions
    {
        /// <summary>
        /// The registry view to open: the 64-bit one, or the 32-bit one that 32-bit programs
        /// write to on a 64-bit system.
        /// </summary>
        public enum RegistryHiveType
        {
            Hive64,
            Hive32
        }

        /// <summary>
        /// A base key has no access mode of its own; writable applies to the subkeys opened from
        /// it.
        /// </summary>
        public static RegistryKey OpenBaseKey(RegistryHive hive, RegistryHiveType hiveType, bool writable)
        {
            var view = hiveType == RegistryHiveType.Hive64 ? RegistryView.Registry64 : RegistryView.Registry32;
            return RegistryKey.OpenBaseKey(hive, view);
        }
    }
}
