using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Autofac;
using Ixletro.Client.Configuration.AutoCAD.IoC;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixletro.Registration.Tests
{
    /// <summary>
    /// A Mono registry of its own in a temp folder, for this process and the helper processes it
    /// starts: the machine hive under MONO_REGISTRY_PATH, the user hive under HOME. Temp files of
    /// the helpers go there too.
    /// </summary>
    public sealed class TestRegistry : IDisposable
    {
        private static readonly string[] Variables = { "MONO_REGISTRY_PATH", "HOME", "TMPDIR" };
        private readonly string[] _saved = Array.ConvertAll(Variables, Environment.GetEnvironmentVariable);

        public string Root { get; } = Path.Combine(Path.GetTempPath(), "rp-registry-" + Guid.NewGuid().ToString("N"));

        public TestRegistry()
        {
            var machine = Path.Combine(Root, "machine");
            var home = Path.Combine(Root, "home");
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", machine);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("TMPDIR", Root);

            // Mono reads both places once a process and keeps its open keys: point it here anew.
            var keyHandler = typeof(RegistryKey).Assembly.GetType("Microsoft.Win32.KeyHandler");
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
            keyHandler.GetField("machine_store", flags).SetValue(null, machine);
            keyHandler.GetField("user_store", flags).SetValue(null, Path.Combine(home, ".mono", "registry"));
            ((Hashtable)keyHandler.GetField("key_to_handler", flags).GetValue(null)).Clear();
            ((Hashtable)keyHandler.GetField("dir_to_handler", flags).GetValue(null)).Clear();
        }

        public static IContainer Container()
        {
            var builder = new RapidPadContainerBuilder();
            builder.RegisterModule<CoreModule>();
            builder.RegisterModule<LoggingModule>();
            builder.RegisterModule<BootLoaderModule>();
            return builder.Build();
        }

        /// <summary>
        /// Creates the key at a full path (HKEY_LOCAL_MACHINE\... or HKEY_CURRENT_USER\...) with
        /// the given name and value pairs.
        /// </summary>
        public void Add(string path, params object[] namesAndValues)
        {
            using (var key = Hive(path).CreateSubKey(SubPath(path)))
            {
                for (var i = 0; i < namesAndValues.Length; i += 2)
                    key.SetValue((string)namesAndValues[i], namesAndValues[i + 1]);
            }
        }

        public RegistryKey Open(string path) => Hive(path).OpenSubKey(SubPath(path));

        /// <summary>
        /// A Revit product as the stand-in reads it; gives its all-users add-in folder.
        /// </summary>
        public string AddRevit(string year, bool withAddInFolder = true)
        {
            var addInFolder = Path.Combine(Root, "Revit " + year, "AddIns");
            Add(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\Revit\Revit " + year, "Name", "Revit " + year, "Version", year,
                "InstallLocation", Path.Combine(Root, "Revit " + year));
            if (withAddInFolder)
                Add(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\Revit\Revit " + year, "AllUsersAddInFolder", addInFolder);
            return addInFolder;
        }

        private static RegistryKey Hive(string path)
            => path.StartsWith("HKEY_CURRENT_USER\\") ? Registry.CurrentUser : Registry.LocalMachine;

        private static string SubPath(string path) => path.Substring(path.IndexOf('\\') + 1);

        public void Dispose()
        {
            for (var i = 0; i < Variables.Length; i++)
                Environment.SetEnvironmentVariable(Variables[i], _saved[i]);
            Directory.Delete(Root, true);
        }
    }
}
