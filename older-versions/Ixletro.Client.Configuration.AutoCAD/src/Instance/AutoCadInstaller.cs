/*
 * Writes and removes the per-instance registry entries that make an AutoCAD installation load the
 * client. Install walks from an instance's registry key to its Applications subkey, opens or
 * creates the client subkey there and fills in the description, load-control, managed and loader
 * values. Uninstall empties that subkey and deletes it. CheckForExistingInstallations sets
 * ClientAlreadyInstalled on each instance, and Uninstall returns early unless that flag is true,
 * so the check must run first. Every key lookup goes through IAutoCadRegistryHelper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Logging;
using Microsoft.Win32;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Configuration.AutoCAD;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
    public class AutoCadInstaller : IAutoCadInstaller
    {
        private readonly ILogger _logger;
        private readonly IProgramFilesConfigurationFactory _programFilesConfigurationFactory;
        private readonly IAutoCadRegistryHelper _autoCadRegistryHelper;
        private readonly IBootLoaderFilenameFactory _bootLoaderFilenameFactory;

        /// <summary>
        /// Name of the subkey under each instance key that holds per-application entries;
        /// GetApplicationsKeyName appends it to the instance path for Uninstall and
        /// CheckForExistingInstallations.
        /// </summary>
        private const string ApplicationsKeyName = "Applications";
        private const string ClientAppKeyName    = "RapidPad";
        private const string DescriptionValueName = "DESCRIPTION";
        private const string Description          = "RapidPad Support for AutoCAD";
        private const string LoadControllersValueName = "LOADCTRLS";
        private const string ManagedValueName = "MANAGED";//REG_DWORD(4 byte number)  - Manage Status (0=Unmanaged, 1=Managed) [Optional]
        private const string LoaderValueName  = "LOADER";

        public AutoCadInstaller(ILogger logger, IProgramFilesConfigurationFactory programFilesConfigurationFactory,
                                IAutoCadRegistryHelper autoCadRegistryHelper,IBootLoaderFilenameFactory bootLoaderFilenameFactory)
        {
            _logger = logger;
            _programFilesConfigurationFactory = programFilesConfigurationFactory;
            _autoCadRegistryHelper = autoCadRegistryHelper;
            _bootLoaderFilenameFactory = bootLoaderFilenameFactory;
        }

        /// <summary>
        /// Needs ShouldInstallClient and a supported version. If either check fails, or the
        /// instance key or the Applications key is missing, the method logs an error and returns
        /// without throwing; only a null instance throws. The LOADER path joins the program folder
        /// with the name from IBootLoaderFilenameFactory, and GetFilename maps every version that
        /// AutoCadVersionParser marks as supported. Existing values are overwritten, so a second
        /// Install leaves the same entries.
        /// </summary>
        public void Install(AutoCadInstance instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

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

            // Opened writable because the client subkey may have to be created under it; the using
            // block closes it on every exit path.
            using (var instanceKey = _autoCadRegistryHelper.GetAutoCadInstanceKey(instance.RegistryKey, true))
            {
                if (instanceKey == null)
                {
                    _logger.Error("Install was called on AutoCadInstaller, but could not find the instance RegistryKey, " + instance.RegistryKey);
                    return;
                }

                using var applicationsKey = instanceKey.OpenSubKey(ApplicationsKeyName, true);
                if (applicationsKey == null)
                {
                    _logger.Error("Install was called on AutoCadInstaller, but the 'Applications' key could not be found for RegistryKey " + instance.RegistryKey);
                    return;
                }

                //Try and open the RapidPad SubKey
                var clientKey = applicationsKey.OpenSubKey(ClientAppKeyName, true);
                // CreateSubKey runs only when the subkey is missing, so an existing installation
                // is updated in place rather than recreated.
                if (clientKey == null)
                {
                    clientKey = applicationsKey.CreateSubKey(ClientAppKeyName);
                    if (clientKey == null)
                    {
                        _logger.Error("Could not create AutoCAD Application registry entry within RegistryKey " + instance.RegistryKey);
                        return;
                    }
                }

                //Write in our settings for the Values in this key.

                var bootLoaderFilename = Path.Combine(_programFilesConfigurationFactory.GetPath(), _bootLoaderFilenameFactory.GetFilename(instance));
                
                
                clientKey.SetValue(DescriptionValueName, Description);
                clientKey.SetValue(LoadControllersValueName, 2, RegistryValueKind.DWord);
                clientKey.SetValue(ManagedValueName, 1, RegistryValueKind.DWord);//We are managed
                // LOADER holds the full path, e.g. the program directory joined with
                // Ixletro.Client.BootLoader.AutoCAD2015.dll.
                clientKey.SetValue(LoaderValueName, bootLoaderFilename);

                _logger.Info("Successfully installed AutoCAD support for registryKey " + instance.RegistryKey);

                // The client key came from OpenSubKey or CreateSubKey outside any using block, so
                // it is closed by hand once the values are written.
                clientKey.Close();
            }
        }

        /// <summary>
        /// Returns early with an error log unless CheckForExistingInstallations has set
        /// ClientAlreadyInstalled. Registry exceptions raised after the Applications key opens are
        /// logged and rethrown.
        /// </summary>
        public void Uninstall(AutoCadInstance instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            if (!instance.ClientAlreadyInstalled)
            {
                _logger.Error("Uninstall was called on AutoCadInstaller, but the instance has ClientAlreadyInstalled set to false");
                return;
            }

            _logger.Info("Uninstalling AutoCAD for registryKey " + instance.RegistryKey);

            // Builds "<instance key>\Applications", for example "...\ACAD-7001:409\Applications",
            // so the helper walks straight to the Applications key instead of the instance key.
            var applicationsKeyName = GetApplicationsKeyName(instance);
            
            using (var applicationsKey = _autoCadRegistryHelper.GetAutoCadInstanceKey(applicationsKeyName, true))
            {
                if (applicationsKey == null)
                {
                    _logger.Error("Install was called on AutoCadInstaller, but the 'Applications' key could not be found for RegistryKey " + instance.RegistryKey);
                    return;
                }

                try
                {
                    //Remove all values of the RapidPad Entry.
                    var clientKey = applicationsKey.OpenSubKey(ClientAppKeyName, true);
                    if (clientKey == null)
                    {
                        _logger.Error("Inside Uninstall AutoCadInstance, but the RapidPad application key could not be read.");
                        return;
                    }

                    //First delete all values
                    foreach (var valueName in clientKey.GetValueNames())
                    {
                        _logger.Info($"Deleting value: {valueName}");
                        clientKey.DeleteValue(valueName);
                    }
                    
                    //Then delete the registry keys themselves.
                    clientKey.Close();
                    // With throwOnMissingSubKey true, DeleteSubKey throws if the key is gone and
                    // refuses a key that still has child subkeys; such exceptions reach the catch
                    // below.
                    applicationsKey.DeleteSubKey(ClientAppKeyName, true);
                }
                catch (Exception ex)
                {
                    _logger.Error("Exception occured while trying to delete Values, and Key for AutoCad instance in registry", ex);
                    throw;
                }
            }
        }
    

        public void CheckForExistingInstallations(IList<AutoCadInstance> instances)
        {
            //This function assumes instances already has Locale and Version information. 
            _logger.Info($"inside CheckForExistingInstallations. working with {instances.Count} instances");

            foreach (var instance in instances)
            {
                //First check to see if a subKey Applications exists in this registry key.
                string applicationsKeyName = GetApplicationsKeyName(instance);
                _logger.Info($"Calculating ApplicationKeyName for instances at registry {instance.RegistryKey}, {applicationsKeyName}");

                //By default, we assume client does not exist.
                instance.ClientAlreadyInstalled = false;

                // The flag was reset to false just above, so a true left from an earlier run is
                // cleared whenever either key cannot be opened. Both keys are opened read-only and
                // nothing is written here.
                using (var applicationsKey = _autoCadRegistryHelper.GetAutoCadInstanceKey(applicationsKeyName, false))
                {
                    //Can't find the Applications key, or there was an error getting it, so just continue.
                    if (applicationsKey == null)
                    {
                        _logger.Error($"Could not load Applications SubKey at {instance.RegistryKey}, since we have a valid instance we should be able to open it.");
                        continue;
                    }

                    //Next check if there is a RapidPad SubKey.
                    using var clientKey = applicationsKey.OpenSubKey(ClientAppKeyName, false);
                    if (clientKey == null)
                    {
                        _logger.Error($"RapidPad SubKey does not exist at  {instance.RegistryKey}");
                        continue;
                    }

                    // Reached only when both the Applications key and the client subkey opened.
                    instance.ClientAlreadyInstalled = true;
                }
            }
        }

        /// <summary>
        /// Joins strings without touching the registry. The instance key is used as stored, so it
        /// may still carry the HKEY_LOCAL_MACHINE prefix that GetAutoCadInstanceKey strips.
        /// </summary>
        private string GetApplicationsKeyName(AutoCadInstance instance)
        {
            return $"{instance.RegistryKey}\\{ApplicationsKeyName}";
        }

    }
}
