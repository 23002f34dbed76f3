/*
 * Registers the AutoCAD plugin's services with Autofac. The message writer, executor and version
 * info implementations come in as types at construction. The configuration handler is registered
 * only when the version info names one, and finding that out requires creating a version info
 * instance before the main container exists.
 */
using System;
using Autofac;
using Autofac.Builder;
using Ixletro.Client.AutoCAD.Core.Configuration;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Core.Commands;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Commands;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.Core;
using Ixletro.Client.Core.Configuration;
using Ixletro.Client.Core.Contracts;
using Ixletro.Client.Core.IoC;
using Ixletro.Core;
using Ixletro.Core.Domain;
using IContainer = Autofac.IContainer;

namespace Ixletro.Client.AutoCAD.Core.IoC
{
    public class AutoCadModule : BaseModule
    {
        private readonly Type _messageWriterType;
        private readonly Type _autoCadVersionedExecutorType;
	    private readonly Type _autoCadVersionInfoType;

        /// <summary>
        /// Each type is registered as-is in Load, against IMessageWriter, IAutoCadExecutor and
        /// IAutoCadVersionInfo respectively.
        /// </summary>
        public AutoCadModule(Type messageWriterType, Type autoCadVersionedExecutorType, Type autoCadVersionInfoType)
        {
            _messageWriterType = messageWriterType;
            _autoCadVersionedExecutorType = autoCadVersionedExecutorType;
	        _autoCadVersionInfoType = autoCadVersionInfoType;
        }

        /// <summary>
        /// Every service is registered instance per dependency, so each resolve returns a new instance.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Base registrations are added first; in Autofac, a later registration for the same
            // service becomes the default.
            base.Load(builder);

            builder.RegisterType(_messageWriterType).As<IMessageWriter>().InstancePerDependency();
            builder.RegisterType(_autoCadVersionedExecutorType).As<IAutoCadExecutor>().InstancePerDependency();
            builder.RegisterType<AutoCadPluginSettingsFactory>().As<IPluginSettingsFactory>().InstancePerDependency();
            // Registered under both the generic and the non-generic handler interface, so either
            // interface resolves it.
            builder.RegisterType<AutoCadCommandHandler>().As<ICommandHandler<AutoCadCommand>>().As<ICommandHandler>().InstancePerDependency();
            builder.RegisterType<ConfigurationStateHelper>().As<IConfigurationStateHelper>().InstancePerDependency();
            builder.RegisterType<ConfigurationPathFactory>().As<IConfigurationPathFactory>().InstancePerDependency();
            builder.RegisterType<ConfigurationController>().As<IConfigurationController>().InstancePerDependency();
            builder.RegisterType(_autoCadVersionInfoType).As<IAutoCadVersionInfo>().InstancePerDependency();

            AddConfigurationHandler(builder, _autoCadVersionInfoType);
        }

        /// <summary>
        /// Runs while Load is still filling the builder, so the main container cannot yet be used
        /// to read the version info.
        /// </summary>
        private static void AddConfigurationHandler(ContainerBuilder builder, Type autoCadVersionInfoType)
        {
            // HACK: We have to get the handler type some how. 
            //       IAutoCadVersionInfo type is consistent.

            // Creates a quick container to check if a configuration handler would be usable if resolved.
            RapidPadContainerBuilder containerBuilder = new RapidPadContainerBuilder();
            // Only this type is registered, so its constructor must need no other services, or the
            // Resolve below throws.
            containerBuilder.RegisterType(autoCadVersionInfoType).As<IAutoCadVersionInfo>().InstancePerDependency();
            IContainer container = containerBuilder.Build();

            // Resolve data to see if the configuration handler type is defined.
            IAutoCadVersionInfo autoCadInfo = container.Resolve<IAutoCadVersionInfo>();

            // If specified, register the concrete configuration handler type.
            if (autoCadInfo.ConfigurationHandlerType != null)
            {
                // When ConfigurationHandlerType is null, nothing provides IConfigurationHandler;
                // ConfigurationController resolves it only after SupportCui is true.
                builder.RegisterType(autoCadInfo.ConfigurationHandlerType).As<IConfigurationHandler>().InstancePerDependency();
            }
        }
    }
}
