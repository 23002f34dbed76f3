/*
 * Declares opening AutoCAD root and instance registry keys by writability, profile and LT edition,
 * with bitness defaulting to true.
 */
using Microsoft.Win32;

namespace Ixletro.Client.Configuration.AutoCAD.Contracts
{
    public interface IAutoCadRegistryHelper
    {
        RegistryKey GetAutoCadRootKey(bool writable, bool userProfile, bool light, bool is64Bit = true);
        RegistryKey GetAutoCadInstanceKey(string path, bool writable, bool userProfile, bool light, bool is64Bit = true);
    }
}
