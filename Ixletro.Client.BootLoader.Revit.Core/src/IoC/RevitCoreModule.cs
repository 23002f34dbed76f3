/*
 * Registers the Revit services into an Autofac builder by forwarding a command-executor type and a
 * message-writer type to the container initializer when the module loads.
 */
using System;
using Autofac;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.Revit.Core.IoC {

    /// <summary>
    /// Module form of RevitContainerInitializerExtensions.IncludeRevit.
    /// </summary>
    public class RevitCoreModule : BaseModule {

        /// <summary>
        /// Both types are kept until Load runs, so the module can be created before any container
        /// exists.
        /// </summary>
        private readonly Type _revitCommandExecutorType;
        private readonly Type _messageWriterType;

        public RevitCoreModule(Type revitCommandExecutorType, Type messageWriterType) {
            _revitCommandExecutorType = revitCommandExecutorType;
            _messageWriterType = messageWriterType;
        }

        protected override void Load(ContainerBuilder builder) {
            base.Load(builder);

            new ContainerInitializer(builder).IncludeRevit(_revitCommandExecutorType, _messageWriterType);
        }

    }

}
