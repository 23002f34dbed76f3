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
    /// <summary>
    /// Registers the services for one drawing-program release; the release-specific types are
    /// passed in so one module serves every release.
    /// </summary>
    public class AutoCadModule : BaseModule
    {
        private readonly Type _messageWriterType;
        private readonly Type _autoCadVersionedExecutorType;
	    private readonly Type _autoCadVersionInfoType;

        public AutoCadModule(Type messageWriterType, Type autoCadVersionedExecutorType, Type autoCadVersionInfoType)
        {
            _messageWriterType = messageWriterType;
            _autoCadVersionedExecutorType = autoCadVersionedExecutorType;
	        _autoCadVersionInfoType = autoCadVersionInfoType;
        }

        /// <summary>
        /// Every service is factory scoped, so each resolve returns a new instance.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.Register(_messageWriterType).As<IMessageWriter>().FactoryScoped();
            builder.Register(_autoCadVersionedExecutorType).As<IAutoCadExecutor>().FactoryScoped();
            builder.Register<AutoCadPluginSettingsFactory>().As<IPluginSettingsFactory>().FactoryScoped();
            builder.Register<AutoCadCommandHandler>().As<ICommandHandler<AutoCadCommand>>().As<ICommandHandler>().FactoryScoped();
            builder.Register<ConfigurationStateHelper>().As<IConfigurationStateHelper>().FactoryScoped();
            builder.Register<ConfigurationPathFactory>().As<IConfigurationPathFactory>().FactoryScoped();
            builder.Register<ConfigurationController>().As<IConfigurationController>().FactoryScoped();
            builder.Register(_autoCadVersionInfoType).As<IAutoCadVersionInfo>().FactoryScoped();

            // Must run after the version info type is known, since the handler type comes from it.
            AddConfigurationHandler(builder, _autoCadVersionInfoType);
        }

        /// <summary>
        /// Builds and resolves from a throwaway container, because the handler type is only known
        /// from an instance of the version info type. That type must therefore be constructible
        /// with no other registrations.
        /// </summary>
        private static void AddConfigurationHandler(ContainerBuilder builder, Type autoCadVersionInfoType)
        {
            // HACK: We have to get the handler type some how. 
            //       IAutoCadVersionInfo type is consistent.

            // Creates a quick container to check if a configuration handler would be usable if resolved.
            RapidPadContainerBuilder containerBuilder = new RapidPadContainerBuilder();
            containerBuilder.Register(autoCadVersionInfoType).As<IAutoCadVersionInfo>().FactoryScoped();
            IContainer container = containerBuilder.Build();

            // Resolve data to see if the configuration handler type is defined.
            IAutoCadVersionInfo autoCadInfo = container.Resolve<IAutoCadVersionInfo>();

            // If specificed, register the concrete configuration handler type.
            if (autoCadInfo.ConfigurationHandlerType != null)
            {
                // When the type is null, no handler is registered; resolving IConfigurationHandler
                // then fails, so callers must check SupportCui first.
                builder.Register(autoCadInfo.ConfigurationHandlerType).As<IConfigurationHandler>().FactoryScoped();
            }
        }
    }
}
