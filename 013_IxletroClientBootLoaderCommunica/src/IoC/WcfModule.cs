using Autofac.Builder;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.Core.IoC;
using IClientAppClientProxy = Ixletro.Client.BootLoader.Core.Contracts.Communication.IClientAppClientProxy;
using ICommunicationSettingsFactory = Ixletro.Client.BootLoader.Core.Contracts.Communication.ICommunicationSettingsFactory;

namespace Ixletro.Client.BootLoader.Communication.Modern.IoC
{
    public class WcfModule: BaseModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            
            // Factory scoped, so each resolve returns a new instance.
            builder.Register<WcfCommunicationHelper>().As<IWcfCommunicationHelper>().FactoryScoped();
            builder.Register<WcfChannelWrapper>().As<IWcfChannelWrapper>().FactoryScoped();

            // Each proxy instance is new, but the channel is static and so stays shared among
            // them.
            builder.Register<WcfClientAppClientProxy>().As<IClientAppClientProxy>().FactoryScoped();

            builder.Register<WcfPluginInstanceServiceFactory>().As<IPluginInstanceServiceFactory>().FactoryScoped();
            builder.Register<WcfCommunicationSettingsFactory>().As<ICommunicationSettingsFactory>().FactoryScoped();
        }
    }
}
