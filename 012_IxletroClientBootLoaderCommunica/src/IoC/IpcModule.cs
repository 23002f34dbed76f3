using Autofac.Builder;
using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.Communication.Legacy.IoC
{
    public class IpcModule : BaseModule
    {
        #region Methods
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.Register<IpcCommunicationHelper>().As<IIpcCommunicationHelper>().FactoryScoped();
            builder.Register<IpcChannelWrapper>().As<IIpcChannelWrapper>().FactoryScoped();
            builder.Register<IpcClientAppClientProxy>().As<IClientAppClientProxy>().FactoryScoped();
            builder.Register<IpcPluginInstanceServiceFactory>().As<IPluginInstanceServiceFactory>().FactoryScoped();
            builder.Register<IpcCommunicationSettingsFactory>().As<ICommunicationSettingsFactory>().FactoryScoped();
        }   
        #endregion
    }
}
