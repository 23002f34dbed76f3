/*
 * Registers the core client services on the initializer's builder and returns the same
 * initializer, which lets this method serve as an IocInitDelegate.
 */
namespace Ixletro.Client.Core.IoC
{
    using Autofac;
    using Configuration;
    using Contracts;

    public static class CoreIocInitializer
    {
        public static ContainerInitializer Include(ContainerInitializer initializer)
        {
            var builder = initializer.Builder;

            // The existing locator singleton is registered under both interfaces, so either one
            // resolves to the object that Build later fills with the container.
            builder.RegisterInstance(RapidPadServiceLocator.Instance).
                As<HoveyTech.Framework.IoC.IServiceLocator>().As<IAutoFacServiceLocator>();
            // RegisterType without a lifetime uses Autofac's default of a new instance per
            // resolve.
            builder.RegisterType<ConfigurationPathFactory>().As<IConfigurationPathFactory>();
            builder.RegisterType<ProgramFilesConfigurationFactory>().As<IProgramFilesConfigurationFactory>();
            builder.RegisterType<FileHelper>().As<IFileHelper>();
            builder.RegisterType<AppVersionFactory>().As<IAppVersionFactory>();

            return initializer;
        }
    }
}
