/*
 * Builds the dependency container from the core, logging and boot-loader modules plus this tool's
 * own types, then exposes it through the service locator.
 */
using Autofac;
using Ixletro.Client.Configuration.AutoCAD.IoC;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;

namespace Ixletro.Client.Setup.Revit
{
    public static class ApplicationContainerInitializer
    {
        public static void Init()
        {
            var containerBuilder = new RapidPadContainerBuilder();
            containerBuilder.RegisterModule<CoreModule>();
            containerBuilder.RegisterModule<LoggingModule>();
            containerBuilder.RegisterModule<BootLoaderModule>();

            // Single instances mean the ArgumentHelper that Main initializes is the same object
            // that gets injected into StartupService.
            containerBuilder.RegisterType<Configuration.AutoCAD.RevitInstanceHelper>().SingleInstance();
            containerBuilder.RegisterType<StartupService>().SingleInstance();
            containerBuilder.RegisterType<ArgumentHelper>().SingleInstance();

            containerBuilder.InitializeServiceLocator();
        }
    }
}
