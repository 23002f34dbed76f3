/*
 * Registers the WCF implementations of the boot loader's communication interfaces with Autofac,
 * after BaseModule's own registrations have run. Each resolve gives a new object.
 * WcfClientAppClientProxy keeps its channel in a static field, so every proxy instance still
 * shares one connection. WcfPluginInstanceServiceFactory gets the helper, channel wrapper and
 * settings factory registered here through its constructor.
 */
using Autofac;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.Communication.Modern.IoC
{
    public class WcfModule: BaseModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            
            // Instance per dependency, so each resolve returns a new instance.
            builder.RegisterType<WcfCommunicationHelper>().As<IWcfCommunicationHelper>().InstancePerDependency();
            builder.RegisterType<WcfChannelWrapper>().As<IWcfChannelWrapper>().InstancePerDependency();

            builder.RegisterType<WcfClientAppClientProxy>().As<IClientAppClientProxy>().InstancePerDependency();

            builder.RegisterType<WcfPluginInstanceServiceFactory>().As<IPluginInstanceServiceFactory>().InstancePerDependency();
            builder.RegisterType<WcfCommunicationSettingsFactory>().As<ICommunicationSettingsFactory>().InstancePerDependency();
        }
    }
}
