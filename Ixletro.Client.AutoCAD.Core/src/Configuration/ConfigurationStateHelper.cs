/*
 * Tracks which application version last set up the CUI for the running AutoCAD version, using a
 * small JSON file in a CuiState folder under the user configuration path. HasCurrent reads that
 * file and compares its Version with the current app version, and SaveCurrentVersion writes the
 * current app version back. Both build the filename through GetStatePath, which creates the folder
 * when it is missing.
 */
using System;
using System.IO;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.ErrorHandling;
using Ixletro.Client.Core.Contracts;
using Newtonsoft.Json;

namespace Ixletro.Client.AutoCAD.Core.Configuration
{
    public class ConfigurationStateHelper : IConfigurationStateHelper
    {
        public const string CuiPathName = "CuiState";
        /// <summary>
        /// Formatted with the AutoCAD version, so a Version of "2013" gives version_2013.json, one
        /// file per AutoCAD version.
        /// </summary>
        public const string CuiStateFilename = "version_{0}.json";

        private readonly IConfigurationPathFactory _configurationPathFactory;
        private readonly IAutoCadVersionInfo _autoCadVersionInfo;
        private readonly IErrorHandler _errorHandler;
        private readonly IAppVersionFactory _appVersionFactory;

        public ConfigurationStateHelper(IConfigurationPathFactory configurationPathFactory, IAutoCadVersionInfo autoCadVersionInfo, IErrorHandler errorHandler, IAppVersionFactory appVersionFactory)
        {
            _configurationPathFactory = configurationPathFactory;
            _autoCadVersionInfo = autoCadVersionInfo;
            _errorHandler = errorHandler;
            _appVersionFactory = appVersionFactory;
        }

        public bool HasCurrent()
        {
            string stateVersionNumber = GetStateVersionNumber();
            if (stateVersionNumber == null)
                return false;

            string appVersion = _appVersionFactory.Get();

            // Exact, case-sensitive string match, so any different version, older or newer, counts
            // as not current.
            return appVersion == stateVersionNumber;
        }

        public void SaveCurrentVersion()
        {
            // The filename lookup, serialization and write all run inside _errorHandler.Execute
            // under this label.
            _errorHandler.Execute("IConfigurationStateHelper.SaveCurrentVersion", () =>
                {
                    string stateFilename = GetStateFilename();
                    string appVersion = _appVersionFactory.Get();

                    var cuiVersionFile = new CuiVersionFile { Version = appVersion };
                    string json = JsonConvert.SerializeObject(cuiVersionFile);
                    File.WriteAllText(stateFilename, json);
                });
        }

        public string GetStatePath()
        {
            string configurationPath = _configurationPathFactory.GetUserConfigurationPath();
            string path = Path.Combine(configurationPath, CuiPathName);
            // The folder is created as a side effect, so even a check such as HasCurrent leaves it
            // on disk.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            return path;
        }

        private string GetStateVersionNumber()
        {
            string stateFilename = GetStateFilename();
            if (!File.Exists(stateFilename))
                return null;

            string json = File.ReadAllText(stateFilename);
            CuiVersionFile cuiVersionFile = JsonConvert.DeserializeObject<CuiVersionFile>(json);
            // A missing file, a JSON null or a file without Version all yield null, which
            // HasCurrent treats as not current.
            if (cuiVersionFile == null || cuiVersionFile.Version == null)
                return null;

            return cuiVersionFile.Version;
        }

        private string GetStateFilename()
        {
            string path = GetStatePath();
            return Path.Combine(path, String.Format(CuiStateFilename, _autoCadVersionInfo.Version));
        }
    }
}
