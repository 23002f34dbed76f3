/*
 * Builds the container from the core, logging and boot-loader modules and publishes it as the
 * service locator. It then acts on one optional argument: install or uninstall runs the AutoCAD
 * handler before the Revit one. Every accepted command ends by printing the plugins as
 * tab-separated lines.
 */
using Autofac;
using System;
using Ixletro.Client.Configuration.AutoCAD;
using Ixletro.Client.Configuration.AutoCAD.IoC;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;

namespace RegistrationExample
{
    /// <summary>
    /// Installs or uninstalls RapidPad in every AutoCAD and Revit the registry lists, the way the
    /// installer package would, then lists them as the setup program sees them.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            var containerBuilder = new RapidPadContainerBuilder();
            containerBuilder.RegisterModule<CoreModule>();
            containerBuilder.RegisterModule<LoggingModule>();
            containerBuilder.RegisterModule<BootLoaderModule>();
            containerBuilder.InitializeServiceLocator();
            var locator = RapidPadServiceLocator.Instance;

            // No argument, or more than one, falls back to list, so "install x" only lists. A
            // single unknown word prints the usage and exits with 2, before anything is printed.
            var command = args.Length == 1 ? args[0] : "list";
            if (command == "install")
            {
                locator.Resolve<AutoCadInstallationHandler>().Install();
                locator.Resolve<RevitInstallationHandler>().Install();
            }
            else if (command == "uninstall")
            {
                locator.Resolve<AutoCadInstallationHandler>().Uninstall();
                locator.Resolve<RevitInstallationHandler>().Uninstall();
            }
            else if (command != "list")
            {
                Console.Error.WriteLine("usage: RegistrationExample.exe [list|install|uninstall]");
                return 2;
            }

            // Runs after any install or uninstall above, so the installed column shows the state
            // that those calls left.
            foreach (var plugin in locator.Resolve<BootLoaderInstaller>().GetPlugins())
                Console.WriteLine($"{plugin.Type}\t{plugin.DisplayName}\tsupported: {plugin.Supported}\tinstalled: {plugin.Installed}");
            return 0;
        }
    }
}
