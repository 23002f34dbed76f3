/*
 * Writes, removes and reports a Revit add-in manifest for each installed Revit product. Install
 * maps the product version to a boot-loader assembly path through GetAddInAssembly and writes the
 * manifest into the product's all-users add-in folder. Uninstall deletes that file, and
 * BuildInstance describes the product, counting it as installed when the file is present. All
 * three locate the manifest from the same folder and AddInFileName, so renaming the file changes
 * what counts as installed.
 */
using Autodesk.RevitAddIns;
using Ixletro.Client.Configuration.AutoCAD.Revit;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Logging;
using System;
using System.IO;

namespace Ixletro.Client.Configuration.AutoCAD
{
    public class RevitInstanceHelper
    {
        /// <summary>
        /// The {0} placeholder receives the four-digit year string chosen in GetAddInAssembly.
        /// </summary>
        public const string AddInDllNameFormat = "Ixletro.Client.BootLoader.Revit{0}.dll";
        /// <summary>
        /// Written into every manifest as the application id, the same for all Revit versions.
        /// </summary>
        public static Guid AddInId = new Guid("22B5C1ED-3A11-4683-B9A5-091868A126EF");
        public const string AddInFileName = "RapidPad.addin";

        private readonly IProgramFilesConfigurationFactory _programFilesConfigurationFactory;
        private readonly ILogger<RevitInstanceHelper> _logger;

        public RevitInstanceHelper(IProgramFilesConfigurationFactory programFilesConfigurationFactory, ILogger<RevitInstanceHelper> logger)
        {
            _programFilesConfigurationFactory = programFilesConfigurationFactory;
            _logger = logger;
        }

        public RevitInstance BuildInstance(RevitProduct product)
        {
            var instance = new RevitInstance();
            var addInAssembly = GetAddInAssembly(product.Version);

            // Supported reflects only whether the version maps to an assembly path; whether the
            // assembly file exists is not checked.
            instance.Supported = addInAssembly != null;
            instance.DisplayName = product.Name;
            instance.InstallLocation = product.InstallLocation;

            var addInFile = Path.Combine(product.AllUsersAddInFolder, AddInFileName);
            // Installed is set only when the manifest file exists, so a call made after Install or
            // Uninstall reports their result.
            if (File.Exists(addInFile))
                instance.Installed = true;

            return instance;
        }

        public void Install(RevitProduct product)
        {
            var addInAssembly = GetAddInAssembly(product.Version);
            // Unsupported versions are logged and skipped, so no manifest is written for them.
            if (addInAssembly == null)
            {
                _logger.Warn($"Detected unsupported Revit version {product.Version}");
                return;
            }

            var manifest = new RevitAddInManifest();

            // The manifest holds a single application entry that points at the versioned
            // boot-loader assembly and its initializer class.
            var application = new RevitAddInApplication("RapidPad", addInAssembly, AddInId, "Ixletro.Client.BootLoader.Revit.RevitBootLoaderInitializer", "HTRP");
            manifest.AddInApplications.Add(application);

            // The folder is created first so that saving the manifest into it does not depend on
            // the folder already existing.
            if (!Directory.Exists(product.AllUsersAddInFolder))
                Directory.CreateDirectory(product.AllUsersAddInFolder);

            var path = Path.Combine(product.AllUsersAddInFolder, AddInFileName);
            manifest.SaveAs(path);
        }

        /// <summary>
        /// Returns null for any version outside 2012 to 2016; callers treat null as unsupported.
        /// For 2014 the result is the program path combined with
        /// "Ixletro.Client.BootLoader.Revit2014.dll".
        /// </summary>
        private string GetAddInAssembly(RevitVersion version)
        {
            string revitVersion;
            if (version == RevitVersion.Revit2012)
                revitVersion = "2012";
            else if (version == RevitVersion.Revit2013)
                revitVersion = "2013";
            else if (version == RevitVersion.Revit2014)
                revitVersion = "2014";
            else if (version == RevitVersion.Revit2015)
                revitVersion = "2015";
            else if (version == RevitVersion.Revit2016)
                revitVersion = "2016";
            else
                return null;

            var programPath = _programFilesConfigurationFactory.GetPath();
            var fileName = string.Format(AddInDllNameFormat, revitVersion);
            return Path.Combine(programPath, fileName);
        }

        public void Uninstall(RevitProduct product)
        {
            var addInFile = Path.Combine(product.AllUsersAddInFolder, AddInFileName);
            // A missing file makes this a no-op, and unlike Install the version is not checked, so
            // unsupported products are handled too.
            if (File.Exists(addInFile))
                File.Delete(addInFile);
        }
    }
}
