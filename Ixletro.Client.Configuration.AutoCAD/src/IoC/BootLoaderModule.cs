/*
 * Registers the AutoCAD and Revit bootloader services with Autofac, each as one instance shared
 * per container, so the installer and handlers get their constructor dependencies from these
 * entries.
 */
using Autofac;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Instance;
using Ixletro.Client.Configuration.AutoCAD.Locale;
using Ixletro.Client.Configuration.AutoCAD.Revit;
using Ixletro.Client.Configuration.AutoCAD.Version;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.Configuration.AutoCAD.IoC
{
	/// <summary>
	/// Registers the bootloader services in the Autofac container.
	/// </summary>
	public class BootLoaderModule : BaseModule
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

			builder.RegisterType<AutoCadLocaleParser>().As<IAutoCadLocaleParser>().SingleInstance();
			builder.RegisterType<AutoCadVersionParser>().As<IAutoCadVersionParser>().SingleInstance();
			builder.RegisterType<AutoCadRegistryHelper>().As<IAutoCadRegistryHelper>().SingleInstance();
			builder.RegisterType<AutoCadInstanceParser>().As<IAutoCadInstanceParser>().SingleInstance();
			builder.RegisterType<AutoCadInstaller>().As<IAutoCadInstaller>().SingleInstance();
			// Uninstaller and handlers are resolved by concrete type, not by an interface.
			builder.RegisterType<AutoCadUninstaller>().SingleInstance();
			builder.RegisterType<BootLoaderFilenameFactory>().As<IBootLoaderFilenameFactory>().SingleInstance();
			builder.RegisterType<AutoCadInstallationHandler>().SingleInstance();
			builder.RegisterType<RevitInstallationHandler>().SingleInstance();
			// RevitInstallationHandler takes this helper in its constructor, so removing this
			// entry breaks that resolution.
			builder.RegisterType<RevitProcessHelper>().SingleInstance();
			// Resolving this needs the Revit handler, instance parser and installer registered
			// above; without any of them, resolution fails.
			builder.RegisterType<BootLoaderInstaller>().SingleInstance();
		}
	}
}
