/*
 * Runs the requested action against every installed Revit product and reports the resulting state.
 * For each product it installs or uninstalls according to the arguments, then records a
 * BuildInstance description. The collected output is serialized to JSON in a temp file, and that
 * file's path is printed to standard output.
 */
using Autodesk.RevitAddIns;
using Ixletro.Client.Configuration.AutoCAD;
using Ixletro.Client.Configuration.AutoCAD.Revit;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;
using System;
using System.IO;

namespace Ixletro.Client.Setup.Revit
{
    public class StartupService
    {
        private readonly ArgumentHelper _argumentHelper;
        private readonly RevitInstanceHelper _revitInstanceHelper;
        private readonly ILogger<StartupService> _logger;

        public StartupService(ArgumentHelper argumentHelper, RevitInstanceHelper revitInstanceHelper, ILogger<StartupService> logger)
        {
            _argumentHelper = argumentHelper;
            _revitInstanceHelper = revitInstanceHelper;
            _logger = logger;
        }

        public void Start()
        {
            _logger.Info("Inside StartupService of Revit process. Running with parameters: '" + _argumentHelper.GetJoinedArguments() + "' ");
            var instances = RevitProductUtility.GetAllInstalledRevitProducts();
            var output = new RevitProcessOutput();

            foreach (var instance in instances)
            {
                // Install wins when both switches are present, and with neither switch the
                // products are only reported.
                if(_argumentHelper.IsInstall())
                {
                    _revitInstanceHelper.Install(instance);
                }
                else if(_argumentHelper.IsUninstall())
                {
                    _revitInstanceHelper.Uninstall(instance);
                }

                // Built after the action so that the reported Installed state already includes it.
                output.Items.Add(_revitInstanceHelper.BuildInstance(instance));
            }

            SaveOutput(output);
        }

        private void SaveOutput(RevitProcessOutput output)
        {
            output.Success = true;
            // GetTempFileName creates an empty file and returns its full path, which Combine
            // returns unchanged because that path is rooted.
            var tempFile = Path.Combine(Path.GetTempPath(), Path.GetTempFileName());
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(output);
            File.WriteAllText(tempFile, json);

            // Only the file path is written to standard output, with no trailing newline.
            Console.Write(tempFile);
        }
    }
}
