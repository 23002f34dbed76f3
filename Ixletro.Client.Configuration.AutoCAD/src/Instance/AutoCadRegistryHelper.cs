/*
 * Opens AutoCAD registry keys under SOFTWARE\Autodesk\AutoCAD or SOFTWARE\Autodesk\AutoCAD LT in
 * the current-user or local-machine hive. GetAutoCadInstanceKey normalises a full key path, checks
 * that it lies under that root and walks down from the root key one subkey at a time. When the
 * walk fails on the 64-bit registry view, it retries on the 32-bit view.
 */
using System;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Logging;
using Microsoft.Win32;
using RegistryExtensions = Ixletro.Client.Core.Registry.RegistryExtensions;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
	public class AutoCadRegistryHelper : IAutoCadRegistryHelper
	{
		private readonly ILogger _logger;
		public const string AutodeskRegistryRoot = @"SOFTWARE\Autodesk";
		public const string AutoCadRegistryRoot = @"AutoCAD";
		public const string AutoCadLtRegistryRoot = @"AutoCAD LT";

		public AutoCadRegistryHelper(ILogger logger)
		{
			_logger = logger;
		}

		/// <summary>
		/// The base hive key is disposed before returning; the returned subkey, or null, is the
		/// caller's to dispose.
		/// </summary>
		public RegistryKey GetAutoCadRootKey(bool writable, bool userProfile, bool light, bool is64Bit = true)
		{
			var registryHive = userProfile ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;

			var registryHiveType = is64Bit ? RegistryExtensions.RegistryHiveType.Hive64 : RegistryExtensions.RegistryHiveType.Hive32;

			using (var baseRegistry = RegistryExtensions.OpenBaseKey(registryHive, registryHiveType, writable))
			{
				var registryRoot = light ? AutoCadLtRegistryRoot : AutoCadRegistryRoot;

				return baseRegistry.OpenSubKey($@"{AutodeskRegistryRoot}\{registryRoot}", writable);
			}
		}

		/// <summary>
		/// Example: with userProfile false,
		/// HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\AutoCAD\R1\K1:40C\Applications loses its hive
		/// prefix and passes the root check. It is split into R1, K1:40C and Applications, which
		/// are opened in turn from the root key. A path under any other root returns null.
		/// </summary>
		public RegistryKey GetAutoCadInstanceKey(string path, bool writable, bool userProfile, bool light, bool is64Bit = true)
		{
			var hivePrefix = userProfile ? "HKEY_CURRENT_USER\\" : "HKEY_LOCAL_MACHINE\\";

			// The hive prefix is matched case-insensitively and only at the start; the other
			// hive's prefix is not removed, so such a path then fails the root check.
			if (path.IndexOf(hivePrefix, StringComparison.InvariantCultureIgnoreCase) == 0)
				path = path.Substring(hivePrefix.Length);

			if (path.IndexOf('\\') == 0)
				path = path.Substring(1);

			var registryRoot = light ? AutoCadLtRegistryRoot : AutoCadRegistryRoot;

			var basePath = $@"{AutodeskRegistryRoot}\{registryRoot}";

			_logger.Info($"Opening root registry key {basePath}, Is light version: {light}");

			if (path.IndexOf(basePath, StringComparison.InvariantCultureIgnoreCase) != 0)
			{
				_logger.Error($"inside GetAutoCadInstanceKey, but registryKey path does not begin with '{basePath}', value is " + path);

				return null;
			}

			var subKeyNames = path.Substring(basePath.Length + 1).Split('\\');

			_logger.Info($"found {subKeyNames.Length} subKeys after AutoCAD root key.");

			RegistryKey registryBaseKey = GetAutoCadRootKey(writable, userProfile, light, is64Bit);

			if (registryBaseKey == null)
			{
				_logger.Error("inside GetAutoCadInstanceKey, could not get AutoCADRoot key.");

				return null;
			}

			foreach (var subKeyName in subKeyNames)
			{
				// Each step replaces the key and closes the one it was opened from.
				var parentKey = registryBaseKey;
				registryBaseKey = registryBaseKey.OpenSubKey(subKeyName, writable);
				parentKey.Close();

				if (registryBaseKey == null)
				{
					// Retries once with is64Bit false, so the recursion is at most one level deep.
					if (is64Bit)
					{
						_logger.Error($"Trying to work up subKeys, could not open subkey {subKeyName}, trying to use 32bit registry hive.");
						return GetAutoCadInstanceKey(path, writable, userProfile, light, false);
					}

					_logger.Error($"Trying to work up subKeys, could not open subkey {subKeyName}");
					return null;
				}
			}

			return registryBaseKey;
		}
	}
}
