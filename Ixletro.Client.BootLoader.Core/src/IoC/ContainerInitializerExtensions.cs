/*
 * Adds the boot loader's shared services to an Autofac container initializer, after pulling in the
 * core and logging registrations. The caller supplies the concrete IHandleDetector type. The
 * method returns the same initializer so calls can be chained.
 */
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
    using Helper.IoC;

    public static class ContainerInitializerExtensions
    {
        public static ContainerInitializer IncludeBase(this ContainerInitializer initializer, Type handleDetectorType)
        {
            initializer.Include(CoreIocInitializer.Include);
            initializer.Include(LoggingIocInitializer.Include);

            var builder = initializer.Builder;

            builder.RegisterType(handleDetectorType).As<IHandleDetector>();
            builder.RegisterType<IxletroPluginInstance>().As<IIxletroPluginInstance>();
            // InstanceServer and ClientAppResolver are single instances. This lets the plugin
            // instance that starts them and WindowHandler, which reads the sync flag, share one
            // state. The other registrations get a new object per resolve, which is Autofac's
            // default.
            builder.RegisterType<Communication.InstanceServer>().As<Contracts.Communication.IInstanceServer>().SingleInstance();
            builder.RegisterType<Communication.ClientAppResolver>().As<Contracts.Communication.IClientAppResolver>().SingleInstance();
            builder.RegisterType<Commands.WindowHandler>().As<IWindowHandler>();
            builder.RegisterType<BaseWebLinkHelper>().As<IWebLinkHelper>();
            builder.RegisterType<WebsiteDomainFactory>().As<IWebsiteDomainFactory>();
            builder.RegisterType<UserNotificationHelper>().As<IUserNotificationHelper>();
            builder.RegisterType<Synchronization.DefaultSynchronizationContext>().As<ISynchronization>();
            builder.RegisterType<ErrorHandler>().As<IErrorHandler>();

            return initializer;
        }
    }
}
