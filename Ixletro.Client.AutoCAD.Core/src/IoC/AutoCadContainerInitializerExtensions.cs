/*
 * Registers the AutoCAD client services on the Autofac builder held by a ContainerInitializer,
 * with the message writer, executor and version info implementations supplied by the caller as
 * runtime types. After the fixed registrations, it builds a separate container to create the
 * version info type once and, if that instance names a configuration handler type, registers that
 * type as well.
 */
using System;
using Ixletro.Client.AutoCAD.Core.Configuration;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Commands;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.Core.Configuration;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Core.IoC;
using Autofac;

namespace Ixletro.Client.AutoCAD.Core.IoC
{
    public static class AutoCadContainerInitializerExtensions
    {
        public static ContainerInitializer IncludeAutoCad(
            this ContainerInitializer initializer,
            Type messageWriterType,
            Type autoCadVersionedExecutorType,
            Type autoCadVersionInfoType)
        {
            ContainerBuilder builder = initializer.Builder;

            builder.RegisterType(messageWriterType).As<IMessageWriter>();
            builder.RegisterType(autoCadVersionedExecutorType).As<IAutoCadExecutor>();
            builder.RegisterType<AutoCadPluginSettingsFactory>().As<IPluginSettingsFactory>();
            // The handler is exposed both as ICommandHandler<AutoCadCommand> and as plain
            // ICommandHandler, so either service resolves to it.
            builder.RegisterType<AutoCadCommandHandler>().As<ICommandHandler<AutoCadCommand>>().As<ICommandHandler>();
            builder.RegisterType<ConfigurationStateHelper>().As<IConfigurationStateHelper>();
            builder.RegisterType<ConfigurationPathFactory>().As<IConfigurationPathFactory>();
            builder.RegisterType<ConfigurationController>().As<IConfigurationController>();
            builder.RegisterType(autoCadVersionInfoType).As<IAutoCadVersionInfo>();

            AddConfigurationHandler(builder, autoCadVersionInfoType);

            // Returning the same initializer lets registration calls be chained.
            return initializer;
        }

        private static void AddConfigurationHandler(ContainerBuilder builder, Type autoCadVersionInfoType)
        {
            // Create a temporary container to test the autocad version info instance.
            ContainerBuilder tempBuilder = new ContainerBuilder();
            tempBuilder.RegisterType(autoCadVersionInfoType).As<IAutoCadVersionInfo>();
            // Only the version info type is registered in this container, so its constructor must
            // not need other services or this Resolve fails.
            IAutoCadVersionInfo versionInfo = tempBuilder.Build().Resolve<IAutoCadVersionInfo>();
            
            // Does it have a configuration handler?
            if (versionInfo.ConfigurationHandlerType != null)
            {
                // When the type is null, no IConfigurationHandler is registered at all.
                builder.RegisterType(versionInfo.ConfigurationHandlerType).As<IConfigurationHandler>();
            }
        }
    }
}
