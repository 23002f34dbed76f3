/*
 * Registers the legacy IPC implementations against their communication interfaces on the Autofac
 * builder held by a ContainerInitializer, so later resolutions of those interfaces get the IPC
 * versions.
 */
using Autofac;
using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.Communication.Legacy.IoC
{
    public static class IpcContainerInitializerExtensions
    {
        public static ContainerInitializer IncludeIpc(this ContainerInitializer initializer)
        {
            var builder = initializer.Builder;
            // No lifetime is set, so Autofac's default applies and each resolve creates a new
            // instance.
            builder.RegisterType<IpcCommunicationHelper>().As<IIpcCommunicationHelper>();
            builder.RegisterType<IpcChannelWrapper>().As<IIpcChannelWrapper>();
            builder.RegisterType<IpcClientAppClientProxy>().As<IClientAppClientProxy>();
            builder.RegisterType<IpcPluginInstanceServiceFactory>().As<IPluginInstanceServiceFactory>();
            builder.RegisterType<IpcCommunicationSettingsFactory>().As<ICommunicationSettingsFactory>();
            // Returning the same initializer lets calls be chained.
            return initializer;
        }
    }
}
