/*
 * Registers and removes the client as a Revit add-in for each installed Revit product that
 * RevitProductUtility reports. Install writes one manifest per supported product into its
 * all-users add-in folder, pointing at the year-specific boot loader DLL in the program folder.
 * Uninstall deletes that manifest wherever it exists. Both methods find the manifest by
 * AddInFileName alone.
 */
using System;
using System.IO;
using Autodesk.RevitAddIns;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Logging;

namespace Ixletro.Client.Configuration.AutoCAD
{
    public class RevitInstallationHandler
    {
        /// <summary>
        /// The same add-in id goes into the manifest for every Revit product.
        /// </summary>
        public static Guid AddInId = new Guid("22B5C1ED-3A11-4683-B9A5-091868A126EF");
        /// <summary>
        /// {0} takes the year from GetAddInAssembly, e.g. "2015" gives
        /// Ixletro.Client.BootLoader.Revit2015.dll.
        /// </summary>
        public const string AddInDllNameFormat = "Ixletro.Client.BootLoader.Revit{0}.dll";
        public const string AddInFileName = "RapidPad.addin";

        private readonly IProgramFilesConfigurationFactory _programFilesConfigurationFactory;

        private readonly ILogger<RevitInstallationHandler> _logger;

        public RevitInstallationHandler(IProgramFilesConfigurationFactory programFilesConfigurationFactory, ILogger<RevitInstallationHandler> logger)
        {
            _programFilesConfigurationFactory = programFilesConfigurationFactory;
            _logger = logger;
        }

        public void Install()
        {
            var revitProducts = RevitProductUtility.GetAllInstalledRevitProducts();

            foreach (var revitProduct in revitProducts)
            {
                var addInAssembly = GetAddInAssembly(revitProduct.Version);
                if (addInAssembly == null)
                {
                    _logger.Warn(string.Format("Detected unsupported Revit version {0}", revitProduct.Version));
                    continue;
                }

                var addInManifest = new RevitAddInManifest();
                // The arguments are the add-in name, the DLL path, the add-in id, the full name of
                // the entry-point class and the vendor id.
                var addInApplication = new RevitAddInApplication("RapidPad", addInAssembly, AddInId,
                                                                 "Ixletro.Client.BootLoader.Revit.RevitBootLoaderInitializer", "HTRP");
                addInManifest.AddInApplications.Add(addInApplication);

                //Make sure the directory exists.
                if (!Directory.Exists(revitProduct.AllUsersAddInFolder))
                {
                    // Creating the folder first gives SaveAs a directory to write the manifest
                    // into.
                    Directory.CreateDirectory(revitProduct.AllUsersAddInFolder);
                }
                string fullAddInPath = Path.Combine(revitProduct.AllUsersAddInFolder, AddInFileName);
                addInManifest.SaveAs(fullAddInPath);
            }
        }

        /// <summary>
        /// Returns null for any version outside 2012 to 2016, which Install logs as a warning and
        /// skips. Otherwise it joins the formatted file name with the program folder path.
        /// </summary>
        private string GetAddInAssembly(RevitVersion version)
        {
            string year;
            if (version == RevitVersion.Revit2012)
            {
                year = "2012";
            }
            else if (version == RevitVersion.Revit2013)
            {
                year = "2013";
            }
            else if (version == RevitVersion.Revit2014)
            {
                year = "2014";
            }
            else if (version == RevitVersion.Revit2015)
            {
                year = "2015";
            }
            else if (version == RevitVersion.Revit2016)
            {
                year = "2016";
            }
            else
            {
                return null;
            }

            var programDir = _programFilesConfigurationFactory.GetPath();
            string fileName = string.Format(RevitInstallationHandler.AddInDllNameFormat, year);
            return Path.Combine(programDir, fileName);
        }

        /// <summary>
        /// Unlike Install, this does not filter by version, so a manifest with that name is removed
        /// from every product's folder, supported or not.
        /// </summary>
        public void Uninstall()
        {
            var revitProducts = RevitProductUtility.GetAllInstalledRevitProducts();
            foreach (var revitProduct in revitProducts)
            {
                string addInPath = Path.Combine(revitProduct.AllUsersAddInFolder, AddInFileName);
                if (File.Exists(addInPath))
                {
                    File.Delete(addInPath);
                }
            }
        }
    }
}
