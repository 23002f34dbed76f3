/*
 * Autofac module that wires the IPC implementations to their contracts. Every registration is
 * InstancePerDependency, so each resolve gets a new object. State that must outlive one object,
 * such as the client app proxy's connection, is therefore kept in static fields.
 */
using Autofac;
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

            builder.RegisterType<IpcCommunicationHelper>().As<IIpcCommunicationHelper>().InstancePerDependency();
            builder.RegisterType<IpcChannelWrapper>().As<IIpcChannelWrapper>().InstancePerDependency();
            builder.RegisterType<IpcClientAppClientProxy>().As<IClientAppClientProxy>().InstancePerDependency();
            builder.RegisterType<IpcPluginInstanceServiceFactory>().As<IPluginInstanceServiceFactory>().InstancePerDependency();
            builder.RegisterType<IpcCommunicationSettingsFactory>().As<ICommunicationSettingsFactory>().InstancePerDependency();
        }   
        #endregion
    }
}
