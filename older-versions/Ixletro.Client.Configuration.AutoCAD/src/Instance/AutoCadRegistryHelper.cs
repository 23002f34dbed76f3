/*
 * Turns AutoCAD registry paths into open keys under HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD.
 * GetAutoCadInstanceKey normalises a full or relative path, opens the root through
 * GetAutoCadRootKey and then descends one segment at a time. On any failure it logs and returns
 * null.
 */
using System;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Logging;
using Microsoft.Win32;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
    public class AutoCadRegistryHelper : IAutoCadRegistryHelper
    {
        private readonly ILogger _logger;

        public const string AutoCadRegistryRoot = @"SOFTWARE\Autodesk\AutoCAD";

        public AutoCadRegistryHelper(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The base hive key is disposed as soon as the subkey is open; the returned key stays open
        /// and the caller must dispose it. The X64 view is requested from RegistryExtensions.
        /// </summary>
        public RegistryKey GetAutoCadRootKey(bool writable)
        {
            using (var baseKey = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X64, writable))
            {
                return baseKey.OpenSubKey(AutoCadRegistryRoot, writable);
            }
        }

        public RegistryKey GetAutoCadInstanceKey(string path, bool writable)
        {
            //Strip off unwanted prefix.
            if (path.IndexOf("HKEY_LOCAL_MACHINE\\", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                path = path.Substring("HKEY_LOCAL_MACHINE\\".Length);
            }

            if (path.IndexOf('\\') == 0)
            {
                path = path.Substring(1);
            }
           //Split off all the other subkeys.
            if (path.IndexOf(AutoCadRegistryRoot, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                _logger.Error($"inside GetAutoCadInstanceKey, but registryKey path does not begin with '{AutoCadRegistryRoot}', value is {path}");
                return null;
            }

            // Skips the root and its trailing backslash, so "SOFTWARE\Autodesk\AutoCAD\A\B" gives
            // ["A", "B"]. The root check above ignores case, but a path that is exactly the root,
            // with nothing after it, makes Substring throw.
            var subkeys = path.Substring(AutoCadRegistryRoot.Length + 1).Split('\\');

            _logger.Info($"found {subkeys.Length} subKeys after AutoCAD root key.");

            //Open the AutoCAD Root key.
            var instanceKey = GetAutoCadRootKey(writable);
            if (instanceKey == null)
            {
                _logger.Error("inside GetAutoCadInstanceKey, could not get AutoCADRoot key.");
                return null;
            }

            foreach (var subkey in subkeys)
            {
                var parentKey = instanceKey;
                instanceKey = instanceKey.OpenSubKey(subkey, writable);
                // Each parent is closed as soon as its child is opened, so only the final key
                // stays open and it belongs to the caller. A failed step has already closed its
                // parent before returning null.
                parentKey.Close();
                if (instanceKey == null)
                {
                    _logger.Error("Trying to work up subKeys, ");
                    return null;
                }
            }

            return instanceKey;
        }

    }
}
