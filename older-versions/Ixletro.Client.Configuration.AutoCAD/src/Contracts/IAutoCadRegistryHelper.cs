/*
 * Contract that opens the AutoCAD root registry key, or one instance key by path, read-only or
 * writable.
 */
using Microsoft.Win32;

namespace Ixletro.Client.Configuration.AutoCAD.Contracts
{
    public interface IAutoCadRegistryHelper
    {
        RegistryKey GetAutoCadRootKey(bool writable);
        RegistryKey GetAutoCadInstanceKey(string path, bool writable);
    }
}
