namespace Ixletro.Client.Core.IoC
{
    using Autofac;
    using Configuration;
    using Contracts;

    /// <summary>
    /// Module form of CoreIocInitializer: registers the same services.
    /// </summary>
    public class CoreModule : BaseModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterInstance(RapidPadServiceLocator.Instance).
                As<HoveyTech.Framework.IoC.IServiceLocator>().As<IAutoFacServiceLocator>();
            builder.RegisterType<ConfigurationPathFactory>().As<IConfigurationPathFactory>();
            builder.RegisterType<ProgramFilesConfigurationFactory>().As<IProgramFilesConfigurationFactory>();
            builder.RegisterType<FileHelper>().As<IFileHelper>();
            builder.RegisterType<AppVersionFactory>().As<IAppVersionFactory>();
        }
    }
}
