/*
 * Writes, removes and detects the RapidPad application entry under an AutoCAD instance's registry
 * key. Install opens the instance key through the registry helper, makes sure the Applications and
 * RapidPad subkeys exist and writes the loader values. Uninstall empties the RapidPad subkey and
 * then deletes it. CheckForExistingInstallations sets ClientAlreadyInstalled on each instance
 * according to whether that subkey is present. Uninstall acts only on instances whose flag is
 * true, so the check has to run on the same objects first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Logging;
using Microsoft.Win32;
using RegistryExtensions = Ixletro.Client.Core.Registry.RegistryExtensions;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
	public class AutoCadInstaller : IAutoCadInstaller
	{
		private readonly ILogger _logger;
		private readonly IProgramFilesConfigurationFactory _programFilesConfigurationFactory;
		private readonly IAutoCadRegistryHelper _autoCadRegistryHelper;
		private readonly IBootLoaderFilenameFactory _bootLoaderFilenameFactory;
		/// <summary>
		/// Subkey under the instance key that holds one subkey per loadable application; RapidPad
		/// is the entry this class manages.
		/// </summary>
		private const string ApplicationsKeyName = "Applications";
		private const string ClientAppKeyName = "RapidPad";

		private const string DescriptionValueName = "DESCRIPTION";
		private const string Description = "RapidPad Support for AutoCAD";

		private const string LoadControllersValueName = "LOADCTRLS";

		private const string ManagedValueName = "MANAGED";

		private const string LoaderValueName = "LOADER";

		public AutoCadInstaller(ILogger logger, IProgramFilesConfigurationFactory programFilesConfigurationFactory, IAutoCadRegistryHelper autoCadRegistryHelper, IBootLoaderFilenameFactory bootLoaderFilenameFactory)
		{
			_logger = logger;
			_programFilesConfigurationFactory = programFilesConfigurationFactory;
			_autoCadRegistryHelper = autoCadRegistryHelper;
			_bootLoaderFilenameFactory = bootLoaderFilenameFactory;
		}

		/// <summary>
		/// Preconditions are checked in order: a null instance throws, then an instance not flagged
		/// for installation, or one whose version is not supported, is logged and skipped without
		/// touching the registry.
		/// </summary>
		public void Install(AutoCadInstance instance)
		{
			if (instance == null)
				throw new ArgumentNullException("instance");

			if (!instance.ShouldInstallClient)
			{
				_logger.Error("Install was called on AutoCadInstaller, but the instance has ShouldInstallClient set to false");
				return;
			}

			if (!instance.Version.Supported)
			{
				_logger.Error("Install was called on AutoCadInstaller, but the instance has IsSupportedVersion set to false");
				return;
			}

			_logger.Info("Installing AutoCAD for registryKey " + instance.RegistryKey);

			// The instance key is opened writable, with the hive chosen by IsUserProfile and the
			// product root chosen by IsLight; the helper returns null when the path cannot be
			// resolved.
			using (var instanceKey = _autoCadRegistryHelper.GetAutoCadInstanceKey(instance.RegistryKey, true, instance.IsUserProfile, instance.IsLight))
			{
				if (instanceKey == null)
				{
					_logger.Error("Install was called on AutoCadInstaller, but could not find the instance RegistryKey, " + instance.RegistryKey);
					return;
				}

				// Existing Applications and RapidPad keys are reused, so running Install twice
				// only rewrites the same four values.
				var applicationsKey = instanceKey.OpenSubKey(ApplicationsKeyName, true);

				if (applicationsKey == null)
				{
					applicationsKey = instanceKey.CreateSubKey(ApplicationsKeyName);

					if (applicationsKey == null)
					{
						_logger.Error("Install was called on AutoCadInstaller, but the 'Applications' key could not be created. RegistryKey " + instance.RegistryKey);
						return;
					}
				}

				var clientKey = applicationsKey.OpenSubKey(ClientAppKeyName, true);

				if (clientKey == null)
				{
					clientKey = applicationsKey.CreateSubKey(ClientAppKeyName);

					if (clientKey == null)
					{
						_logger.Error("Could not create AutoCAD Application registry entry within RegistryKey " + instance.RegistryKey);
						return;
					}
				}

				// The loader path is the configured program files folder joined with the boot
				// loader filename that the factory picks for this instance.
				var assemblyPath = Path.Combine(_programFilesConfigurationFactory.GetPath(), _bootLoaderFilenameFactory.GetFilename(instance));

				clientKey.SetValue(DescriptionValueName, Description); // Description
				clientKey.SetValue(LoadControllersValueName, 2, RegistryValueKind.DWord);
				clientKey.SetValue(ManagedValueName, 1, RegistryValueKind.DWord); // managed application
				clientKey.SetValue(LoaderValueName, assemblyPath); // assembly to load

				_logger.Info("Successfully installed AutoCAD support for registryKey " + instance.RegistryKey);

				clientKey.Close();
				applicationsKey.Close();
			}
		}

		/// <summary>
		/// Removes the RapidPad entry by first deleting every value in it and then the subkey
		/// itself; the Applications key is left in place even when it becomes empty.
		/// </summary>
		public void Uninstall(AutoCadInstance instance)
		{
			if (instance == null)
				throw new ArgumentNullException("instance");

			if (!instance.ClientAlreadyInstalled)
			{
				_logger.Error("Uninstall was called on AutoCadInstaller, but the instance has ClientAlreadyInstalled set to false");
				return;
			}

			_logger.Info("Uninstalling AutoCAD for registryKey " + instance.RegistryKey);

			var applicationsKeyName = GetApplicationsKeyName(instance);

			// Unlike Install, the helper is given the Applications path directly rather than the
			// instance key.
			using (var applicationsKey = _autoCadRegistryHelper.GetAutoCadInstanceKey(applicationsKeyName, true, instance.IsUserProfile, instance.IsLight))
			{
				if (applicationsKey == null)
				{
					_logger.Error("Install was called on AutoCadInstaller, but the 'Applications' key could not be found for RegistryKey " + instance.RegistryKey);
					return;
				}

				try
				{
					var clientKey = applicationsKey.OpenSubKey(ClientAppKeyName, true);
					if (clientKey == null)
					{
						_logger.Error("Inside Uninstall AutoCadInstance, but the RapidPad application key could not be read.");
						return;
					}

					foreach (var valueName in clientKey.GetValueNames())
					{
						_logger.Info($"Deleting value: {valueName}");
						clientKey.DeleteValue(valueName);
					}

					clientKey.Close();
					// The true argument makes DeleteSubKey throw if the subkey is gone; like any
					// other failure in this block, the exception is logged and rethrown to the
					// caller.
					applicationsKey.DeleteSubKey(ClientAppKeyName, true);
				}
				catch (Exception e)
				{
					_logger.Error("Exception occured while trying to delete Values, and Key for AutoCad instance in registry", e);
					throw;
				}
			}
		}

		/// <summary>
		/// Each instance's flag is cleared first, so it ends up true only when both the
		/// Applications key and the RapidPad subkey can be opened read-only. Any missing key leaves
		/// the flag false and moves on to the next instance.
		/// </summary>
		public void CheckForExistingInstallations(IList<AutoCadInstance> instances)
		{
			_logger.Info($"inside CheckForExistingInstallations. working with {instances.Count} instances");
			foreach (var instance in instances)
			{
				var applicationsKeyName = GetApplicationsKeyName(instance);

				_logger.Info($"Calculating ApplicationKeyName for instances at registry {instance.RegistryKey}, {applicationsKeyName}");

				instance.ClientAlreadyInstalled = false;

				using (var applicationsKey = _autoCadRegistryHelper.GetAutoCadInstanceKey(applicationsKeyName, false, instance.IsUserProfile, instance.IsLight))
				{
					if (applicationsKey == null)
					{
						_logger.Error(
							$"Could not load Applications SubKey at {instance.RegistryKey}, since we have a valid instance we should be able to open it.");
						continue;
					}

					using var clientKey = applicationsKey.OpenSubKey(ClientAppKeyName);

					if (clientKey == null)
					{
						_logger.Error($"RapidPad SubKey does not exist at  {instance.RegistryKey}");
						continue;
					}

					instance.ClientAlreadyInstalled = true;
				}
			}
		}

		/// <summary>
		/// Example: RegistryKey K gives K\Applications. The result still carries any hive prefix in
		/// the key, which the registry helper strips.
		/// </summary>
		private string GetApplicationsKeyName(AutoCadInstance instance)
		{
			return $@"{instance.RegistryKey}\{ApplicationsKeyName}";
		}
	}
}
