// Stand-in for Windows Installer's managed API (Microsoft.Deployment.WindowsInstaller), which
// exists only on Windows. It carries just the members the setup program's MsiHelper calls.
//
// A package here is a zip archive: an entry "Property" holds Name=Value lines (ProductCode,
// ProductName, optionally ProductID), and every other entry is a file whose first path segment
// names the target folder (ProgramFilesFolder or CommonAppDataFolder). Installing copies the
// files and records the product, its files and its command line under the registry's Uninstall
// key, so the installed products are kept on disk (Mono keeps its registry in files).
// Each action reports an ActionStart message to the external UI handler when its mode asks for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Win32;

namespace Microsoft.Deployment.WindowsInstaller
{
    public enum InstallUIOptions { Silent }

    [Flags]
    public enum InstallLogModes
    {
        None = 0,
        FatalExit = 1,
        Error = 2,
        Warning = 4,
        Info = 8,
        FilesInUse = 16,
        ResolveSource = 32,
        OutOfDiskSpace = 64,
        ActionStart = 128,
        ActionData = 256,
        Progress = 512,
        CommonData = 1024,
        Initialize = 2048,
        Terminate = 4096
    }

    public enum InstallMessage { ActionStart }

    public enum InstallState { Absent }

    public enum MessageButtons { OK }

    public enum MessageIcon { None }

    public enum MessageDefaultButton { Button1 }

    public enum MessageResult { OK }

    public delegate MessageResult ExternalUIHandler(InstallMessage messageType, string message,
        MessageButtons buttons, MessageIcon icon, MessageDefaultButton defaultButton);

    public static class Installer
    {
        internal const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        private static ExternalUIHandler _handler;
        private static InstallLogModes _modes;

        public static void SetInternalUI(InstallUIOptions options)
        {
            // There is no internal UI to show; silent is all this stand-in does.
        }

        /// <summary>
        /// The stub returns nothing, while the library's SetExternalUI returns the handler it
        /// replaces; here the handler and its filter stay in static fields until the next call.
        /// </summary>
        public static void SetExternalUI(ExternalUIHandler handler, InstallLogModes modes)
        {
            _handler = handler;
            _modes = modes;
        }

        /// <summary>
        /// The command line is only recorded under the product's key and its property settings are
        /// not applied, unlike Windows Installer, which uses them for the install.
        /// </summary>
        public static void InstallProduct(string packagePath, string commandLine)
        {
            using (var package = ZipFile.OpenRead(packagePath))
            {
                ActionStart("InstallValidate: Validating install");
                var properties = ReadProperties(package);
                var productCode = properties["ProductCode"];
                var files = new List<string>();

                ActionStart("InstallFiles: Copying new files");
                foreach (var entry in package.Entries.Where(e => e.FullName != "Property"))
                {
                    var target = TargetPath(entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (entry.FullName.EndsWith("/"))
                        continue;

                    entry.ExtractToFile(target, true);
                    files.Add(target);
                }

                ActionStart("RegisterProduct: Registering product " + properties["ProductName"]);
                using (var key = Registry.LocalMachine.CreateSubKey(UninstallKey + "\\" + productCode))
                {
                    key.SetValue("DisplayName", properties["ProductName"]);
                    string productId;
                    if (properties.TryGetValue("ProductID", out productId))
                        key.SetValue("ProductID", productId);
                    key.SetValue("CommandLine", commandLine ?? string.Empty);
                    key.SetValue("Files", files.ToArray(), RegistryValueKind.MultiString);
                }

                ActionStart("InstallFinalize: Finishing install");
            }
        }

        /// <summary>
        /// The install level, the state and the command line are ignored, so the product is always
        /// removed, whereas Windows Installer removes it only for the Absent state and otherwise
        /// configures it to the state given.
        /// </summary>
        public static void ConfigureProduct(string productCode, int installLevel, InstallState installState, string commandLine)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(UninstallKey + "\\" + productCode))
            {
                if (key == null)
                    throw new ArgumentException("Unknown product " + productCode, "productCode");

                ActionStart("RemoveFiles: Removing files");
                foreach (var file in (string[])key.GetValue("Files", new string[0]))
                    File.Delete(file);
            }

            ActionStart("UnregisterProduct: Unregistering product");
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + "\\" + productCode);
        }

        private static void ActionStart(string message)
        {
            // The handler's result is dropped, so a handler cannot cancel the install as it can
            // under Windows Installer.
            if (_handler != null && (_modes & InstallLogModes.ActionStart) != 0)
                _handler(InstallMessage.ActionStart, message, MessageButtons.OK, MessageIcon.None, MessageDefaultButton.Button1);
        }

        private static Dictionary<string, string> ReadProperties(ZipArchive package)
        {
            var entry = package.GetEntry("Property");
            if (entry == null)
                throw new InvalidDataException("The package has no Property entry.");

            using (var reader = new StreamReader(entry.Open()))
            {
                return reader.ReadToEnd()
                    .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(line => line.Split(new[] { '=' }, 2))
                    .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
            }
        }

        private static string TargetPath(string entryName)
        {
            var separator = entryName.IndexOf('/');
            var folder = separator < 0 ? entryName : entryName.Substring(0, separator);
            var rest = separator < 0 ? string.Empty : entryName.Substring(separator + 1);
            Environment.SpecialFolder specialFolder;
            switch (folder)
            {
                case "ProgramFilesFolder":
                    // A 32-bit package goes to the 32-bit program folder of a 64-bit system.
                    specialFolder = Environment.Is64BitOperatingSystem
                        ? Environment.SpecialFolder.ProgramFilesX86
                        : Environment.SpecialFolder.ProgramFiles;
                    break;
                case "CommonAppDataFolder":
                    specialFolder = Environment.SpecialFolder.CommonApplicationData;
                    break;
                default:
                    throw new InvalidDataException("Unknown target folder " + folder);
            }

            // A folder this system lacks (Mono has no program files folder) is the current one.
            var root = Environment.GetFolderPath(specialFolder);
            return Path.Combine(root.Length == 0 ? Environment.CurrentDirectory : root, rest);
        }
    }

    public class ProductInstallation
    {
        public string ProductCode { get; private set; }
        public string ProductName { get; private set; }
        public string ProductId { get; private set; }

        public static IEnumerable<ProductInstallation> AllProducts
        {
            get
            {
                using (var products = Registry.LocalMachine.OpenSubKey(Installer.UninstallKey))
                {
                    if (products == null)
                        yield break;

                    foreach (var code in products.GetSubKeyNames())
                    {
                        using (var product = products.OpenSubKey(code))
                        {
                            yield return new ProductInstallation
                            {
                                ProductCode = code,
                                ProductName = (string)product.GetValue("DisplayName"),
                                ProductId = (string)product.GetValue("ProductID")
                            };
                        }
                    }
                }
            }
        }
    }
}
