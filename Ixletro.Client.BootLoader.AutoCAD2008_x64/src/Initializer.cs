/*
 * Acts as the host's load and unload entry point. On load it hooks assembly resolution, builds the
 * service container from base, IPC and AutoCAD registrations with this build's handle detector,
 * message writer, executor and version info types, then resolves the plugin instance and
 * initializes it. On unload it disposes that instance. Startup exceptions are logged rather than
 * passed to the host.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;
using Ixletro.Client.AutoCAD.Core.IoC;
using Ixletro.Client.BootLoader.Communication.Legacy.IoC;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.IoC;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    public class Initializer : IExtensionApplication
    {
        private IIxletroPluginInstance _instance;

        public void Initialize()
        {
            try
            {
                // This is hooked before the container is built, so the helper assemblies it pulls
                // in can resolve from this folder.
                AppDomain.CurrentDomain.AssemblyResolve += LoadFromSameFolder;
                // The types passed to IncludeBase and IncludeAutoCad pick this host version's
                // implementations, and they are registered before Build runs.
                new ContainerInitializer()
                    .IncludeBase(typeof(HandleDetector))
                    .IncludeIpc()
                    .IncludeAutoCad(typeof(MessageWriter), typeof(AutoCadVersionedExecutor), typeof(AutoCadVersionInfo))
                    .Build();
                // This depends on the container built above. A failure is logged and leaves
                // _instance null, so Terminate skips disposal.
                _instance = RapidPadServiceLocator.Instance.Resolve<IIxletroPluginInstance>();
                _instance.Initialize();
            }
            catch (System.Exception e)
            {
                Logger.DefaultLogger.Error("Exception while initializing AutoCAD Plugin.", e);
            }
        }

        public void Terminate()
        {
            if (_instance != null)
            {
                _instance.Dispose();
            }
        }

        private static Assembly LoadFromSameFolder(object sender, ResolveEventArgs args)
        {
            // Dependencies are looked up beside this loader assembly, not in the host's folder or
            // working directory.
            string folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string assemblyPath = Path.Combine(folderPath, new AssemblyName(args.Name).Name + ".dll");
            if (!File.Exists(assemblyPath))
            {
                return null;
            }
            return Assembly.LoadFrom(assemblyPath);
        }
    }
}
