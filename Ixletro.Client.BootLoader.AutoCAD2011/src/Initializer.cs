/*
 * Serves as the AutoCAD extension entry point: on load it hooks assembly resolution to the plugin
 * folder, builds the IoC container from the shared modules plus this version's AutoCAD types, then
 * resolves and initializes the plugin instance, which Terminate disposes.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;
using Autofac;
using Ixletro.Client.BootLoader.Communication.Legacy.IoC;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.IoC;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.AutoCAD.Core.IoC;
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
				// Hooked before the container is built so that assemblies lying next to this one
				// can be found when later loads fail.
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
				// Any failure is logged and not rethrown, so _instance may stay null, which
				// Terminate checks before disposing.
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
			var folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			var assemblyPath = Path.Combine(folderPath, new AssemblyName(args.Name).Name + ".dll");
			if (!File.Exists(assemblyPath)) return null;

			return Assembly.LoadFrom(assemblyPath);
		}
	}
}
