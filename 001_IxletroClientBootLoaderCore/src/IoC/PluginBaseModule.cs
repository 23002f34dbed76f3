namespace Ixletro.Client.BootLoader.Core.IoC
{
    using System;
    using Autofac;
    using Client.Core.IoC;
    using Client.Logging;
    using Core.Contracts;
    using Client.Core.Contracts.Services;
    using Client.Core.Services;
    using ErrorHandling;

    /// <summary>
    /// Module form of ContainerInitializerExtensions.IncludeBase.
    /// </summary>
    public class PluginBaseModule : BaseModule
    {
        private readonly Type _handleDetectorType;

        public PluginBaseModule(Type handleDetectorType)
        {
            _handleDetectorType = handleDetectorType;
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterModule<CoreModule>();
            builder.RegisterModule<LoggingModule>();

            builder.RegisterType(_handleDetectorType).As<IHandleDetector>();
            builder.RegisterType<IxletroPluginInstance>().As<IIxletroPluginInstance>();
            builder.RegisterType<Communication.InstanceServer>().As<Contracts.Communication.IInstanceServer>().SingleInstance();
            builder.RegisterType<Communication.ClientAppResolver>().As<Contracts.Communication.IClientAppResolver>().SingleInstance();
            builder.RegisterType<Commands.WindowHandler>().As<IWindowHandler>();
            builder.RegisterType<BaseWebLinkHelper>().As<IWebLinkHelper>();
            builder.RegisterType<WebsiteDomainFactory>().As<IWebsiteDomainFactory>();
            builder.RegisterType<UserNotificationHelper>().As<IUserNotificationHelper>();
            builder.RegisterType<Synchronication.DefaultSynchronizationContext>().As<ISynchronization>();
            builder.RegisterType<ErrorHandler>().As<IErrorHandler>();
        }
    }
}
