/*
 * Registers WCF-based implementations of five communication contracts in the Autofac builder held
 * by a ContainerInitializer, as an extension method that returns the same initializer so setup
 * calls can be chained.
 */
using Autofac;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.Communication.Modern.IoC
{
    public static class WcfContainerInitializerExtensions
    {
        public static ContainerInitializer IncludeWcf(this ContainerInitializer initializer)
        {
            var builder = initializer.Builder;
            // No lifetime is given, so Autofac's default applies and each resolve creates a new
            // instance.
            builder.RegisterType<WcfCommunicationHelper>().As<IWcfCommunicationHelper>();
            builder.RegisterType<WcfChannelWrapper>().As<IWcfChannelWrapper>();
            builder.RegisterType<WcfClientAppClientProxy>().As<IClientAppClientProxy>();
            builder.RegisterType<WcfPluginInstanceServiceFactory>().As<IPluginInstanceServiceFactory>();
            builder.RegisterType<WcfCommunicationSettingsFactory>().As<ICommunicationSettingsFactory>();
            // Returning the initializer lets further Include calls follow fluently.
            return initializer;
        }
    }
}
