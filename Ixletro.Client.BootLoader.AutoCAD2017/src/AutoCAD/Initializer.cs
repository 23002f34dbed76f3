/*
 * Runs when AutoCAD loads the plugin: it hooks assembly resolution, registers the container
 * modules with this assembly's AutoCAD-specific types, then resolves and initializes the plugin
 * instance, which Terminate later disposes.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;
using Autofac;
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
                // Subscribed before the container is built, so dependencies the modules need can
                // be found next to this assembly.
                AppDomain.CurrentDomain.AssemblyResolve += LoadFromSameFolder;

                var builder = new RapidPadContainerBuilder();
                builder.RegisterModule(new PluginBaseModule(typeof(HandleDetector)));
                builder.RegisterModule<IpcModule>();
                builder.RegisterModule(new AutoCadModule(typeof(MessageWriter), typeof(AutoCadVersionedExecutor), typeof(AutoCadVersionInfo)));
                builder.InitializeServiceLocator();

                _instance = RapidPadServiceLocator.Instance.Resolve<IIxletroPluginInstance>();
                _instance.Initialize();
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged and swallowed; _instance stays null if the failure came
                // before it was resolved.
                Logger.DefaultLogger.Error("Exception while initializing AutoCAD Plugin.", ex);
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
            string folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string assemblyPath = Path.Combine(folderPath, new AssemblyName(args.Name).Name + ".dll");
            // Returning null leaves the load unresolved by this handler instead of throwing.
            if (!File.Exists(assemblyPath)) return null;
            return Assembly.LoadFrom(assemblyPath);
        }
    }
}
