/*
 * Adds Revit registrations to the shared Autofac builder held by the initializer. The caller
 * supplies the concrete types for the message writer and command executor. The command handler,
 * plugin settings factory and configuration controller are fixed to this assembly's classes. The
 * same initializer is returned, so calls can be chained.
 */
using System;
using Autofac;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.Contracts.Commands;
using Ixletro.Client.BootLoader.Revit.Core.Contracts;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.AutoCAD.Model;

namespace Ixletro.Client.BootLoader.Revit.Core.IoC {

    public static class RevitContainerInitializerExtensions {

        public static ContainerInitializer IncludeRevit(this ContainerInitializer initializer, Type revitCommandExecutorType, Type messageWriterType) {
            var builder = initializer.Builder;

            builder.RegisterType(messageWriterType).As<IMessageWriter>();
            builder.RegisterType(revitCommandExecutorType).As<IRevitCommandExecutor>();

            // Registered under both the generic and non-generic handler interfaces, so it can be
            // resolved by either.
            builder.RegisterType<RevitCommandHandler>().As<ICommandHandler<RevitCommand>>().As<ICommandHandler>();
            builder.RegisterType<RevitPluginSettingsFactory>().As<IPluginSettingsFactory>();
            builder.RegisterType<RevitConfigurationController>().As<IConfigurationController>();

            return initializer;
        }

    }

}
