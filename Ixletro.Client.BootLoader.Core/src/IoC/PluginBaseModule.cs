/*
 * Registers the base plugin services into an Autofac builder, passing on the handle-detector type
 * that was given at construction.
 */
namespace Ixletro.Client.BootLoader.Core.IoC
{
    using System;
    using Autofac;
    using Client.Core.IoC;

    /// <summary>
    /// Module form of ContainerInitializerExtensions.IncludeBase.
    /// </summary>
    public class PluginBaseModule : BaseModule
    {
        /// <summary>
        /// Kept from construction and read only when Autofac loads the module.
        /// </summary>
        private readonly Type _handleDetectorType;

        public PluginBaseModule(Type handleDetectorType)
        {
            _handleDetectorType = handleDetectorType;
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            new ContainerInitializer(builder).IncludeBase(_handleDetectorType);
        }
    }
}
