using Autofac.Builder;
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

			builder.Register<AutoCadLocaleParser>().As<IAutoCadLocaleParser>();
			builder.Register<AutoCadVersionParser>().As<IAutoCadVersionParser>();
			builder.Register<AutoCadRegistryHelper>().As<IAutoCadRegistryHelper>();
			builder.Register<AutoCadInstanceParser>().As<IAutoCadInstanceParser>();
			builder.Register<AutoCadInstaller>().As<IAutoCadInstaller>();
			// Uninstaller and handlers are resolved by concrete type, not by an interface.
			builder.Register<AutoCadUninstaller>();
			builder.Register<BootLoaderFilenameFactory>().As<IBootLoaderFilenameFactory>();
			builder.Register<AutoCadInstallationHandler>();
			builder.Register<RevitInstallationHandler>();
			builder.Register<RevitProcessHelper>();
			builder.Register<BootLoaderInstaller>();
		}
	}
}
