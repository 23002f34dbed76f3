/*
 * Registers the installer's main form, its views and the install-flow services with Autofac, plus
 * the site-address, diagnostics and .NET-detection helpers. Program.Main adds this module after
 * the core, logging and boot-loader modules, then resolves frmMain and InstallHandler from the
 * built container. Only the main form and the initialization state are shared. Every other type
 * here keeps Autofac's default lifetime, so each resolve gets a new instance.
 */
using Autofac;
using Ixletro.Client.Core.Configuration;
using Ixletro.Client.Core.Contracts.Services;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Core.Services;
using Ixletro.Client.Setup.Bootstrapper;
using Ixletro.Client.Setup.Bootstrapper.Utilities;
using Ixletro.Client.Setup.Installer.Bootstrapper.Contracts;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.DotNet;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Initialization;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Installation;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress;
using Ixletro.Client.Setup.Installer.Bootstrapper.UserControls;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.IoC
{
    /// <summary>
    /// Registers the setup window, its views and the services of the install flow.
    /// </summary>
    public class SetupModule : BaseModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // ViewManager swaps views in the one main form; the install flow reads the state that
            // initialization stored.
            builder.RegisterType<frmMain>().SingleInstance();
            builder.RegisterType<InitializationStateHelper>().SingleInstance();

            // A view resolved twice gives two separate controls, so any state a view holds does
            // not carry over to the next resolve.
            builder.RegisterType<ProgressUserControl>();
            builder.RegisterType<InstallUserControl>();
            builder.RegisterType<ErrorNotificationUserControl>();

            // Only these two are registered under interfaces; every other type here resolves by
            // its concrete type alone.
            builder.RegisterType<ViewManager>().As<IViewManager>();
            builder.RegisterType<ProgressHelper>().As<IProgressHelper>();
            builder.RegisterType<ErrorHandler>();
            builder.RegisterType<UiDispatcher>();
            builder.RegisterType<AppHelper>();
            builder.RegisterType<MsiHelper>();
            builder.RegisterType<DotNetDetector>();
            // Each resolve gets its own Downloader, so event handlers attached to one instance
            // never fire for downloads made by another.
            builder.RegisterType<Downloader>();
            builder.RegisterType<DotNetVersionHandler>();
            builder.RegisterType<InitializationService>();
            builder.RegisterType<InstallationService>();
            builder.RegisterType<InstallHandler>();

            // DiagnosticPackageHandler also needs IConfigurationPathFactory, which this module
            // does not register.
            builder.RegisterType<WebsiteDomainFactory>().As<IWebsiteDomainFactory>();
            builder.RegisterType<DiagnosticsHelper>();
            builder.RegisterType<DiagnosticPackageHandler>();
        }
    }
}
