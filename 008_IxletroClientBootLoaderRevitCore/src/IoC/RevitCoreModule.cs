using System;
using Autofac;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.Contracts.Commands;
using Ixletro.Client.BootLoader.Revit.Core.Contracts;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.AutoCAD.Model;

namespace Ixletro.Client.BootLoader.Revit.Core.IoC {

    /// <summary>
    /// Module form of RevitContainerInitializerExtensions.IncludeRevit.
    /// </summary>
    public class RevitCoreModule : BaseModule {

        private readonly Type _revitCommandExecutorType;
        private readonly Type _messageWriterType;

        public RevitCoreModule(Type revitCommandExecutorType, Type messageWriterType) {
            _revitCommandExecutorType = revitCommandExecutorType;
            _messageWriterType = messageWriterType;
        }

        protected override void Load(ContainerBuilder builder) {
            base.Load(builder);

            builder.RegisterType(_messageWriterType).As<IMessageWriter>();
            builder.RegisterType(_revitCommandExecutorType).As<IRevitCommandExecutor>();
            builder.RegisterType<RevitCommandHandler>().As<ICommandHandler<RevitCommand>>().As<ICommandHandler>();
            builder.RegisterType<RevitPluginSettingsFactory>().As<IPluginSettingsFactory>();
            builder.RegisterType<RevitConfigurationController>().As<IConfigurationController>();
        }

    }

}
