/*
 * Adds two factory registrations to the initializer's Autofac builder and returns the same
 * initializer so setup calls can be chained.
 */
using Autofac;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.Revit
{
    public static class ContainerInitializeExtensions
    {
        public static ContainerInitializer IncludeRevitSpecific(this ContainerInitializer initializer)
        {
            var builder = initializer.Builder;

            // Registered only as their own concrete types, so they must be resolved by class.
            builder.RegisterType<ApplicationFactory>();
            builder.RegisterType<AddinPanelFactory>();

            return initializer;
        }
    }
}
