/*
 * Revit entry point for the add-in. OnStartup registers the container modules, initializes the
 * service locator and then waits for the first view activation, when a document's Application
 * becomes available. At that point it initializes ApplicationFactory, builds the ribbon panel, and
 * creates and initializes the plugin instance. OnShutdown detaches the handler and disposes that
 * instance if it was created.
 */
namespace Ixletro.Client.BootLoader.Revit
{
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Events;
    using Autofac;

    using Ixletro.Client.BootLoader.Communication.Modern.IoC;
    using Ixletro.Client.BootLoader.Core.Contracts;
    using Ixletro.Client.BootLoader.Core.IoC;
    using Ixletro.Client.BootLoader.Revit.Core.IoC;
    using Ixletro.Client.Core.IoC;
    using Ixletro.Client.Logging;

    public class RevitBootLoaderInitializer : IExternalApplication
    {
        /// <summary>
        /// Null until the first view activation completes setup; it decides both whether setup
        /// still has to run and whether shutdown has anything to dispose.
        /// </summary>
        private IIxletroPluginInstance _instance;

        public Result OnStartup(UIControlledApplication application)
        {
            try
            {
                var builder = new RapidPadContainerBuilder();
                builder.RegisterModule(new PluginBaseModule(typeof(HandleDetector)));
                builder.RegisterModule<WcfModule>();
                builder.RegisterModule(new RevitCoreModule(typeof(RevitCommandExecutor), typeof(MessageWriter)));
                builder.RegisterModule<RevitModule>();

                // Must run before any command executes, since the commands' parameterless
                // constructors resolve their services from this locator.
                builder.InitializeServiceLocator();

                application.ViewActivated += ApplicationOnViewActivated;

                return Result.Succeeded;
            }
            catch (System.Exception e)
            {
                Logger.DefaultLogger.Error("Exception while initializing AutoCAD Plugin.", e);
                return Result.Failed;
            }
        }

        private void ApplicationOnViewActivated(object sender, ViewActivatedEventArgs viewActivatedEventArgs)
        {
            // Later view activations return here, so the panel and plugin instance are created
            // once.
            if (_instance != null)
                return;

            var application = viewActivatedEventArgs.Document.Application;
            // Initialize must come before Create, because Create gets its UIApplication from
            // ApplicationFactory, which throws while no Application is set.
            RapidPadServiceLocator.Instance.Resolve<ApplicationFactory>().Initialize(application);
            RapidPadServiceLocator.Instance.Resolve<AddinPanelFactory>().Create();
            _instance = RapidPadServiceLocator.Instance.Resolve<IIxletroPluginInstance>();
            _instance.Initialize();
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            application.ViewActivated -= ApplicationOnViewActivated;
            if (_instance != null)
            {
                _instance.Dispose();
            }
            
            return Result.Succeeded;
        }
    }
}
