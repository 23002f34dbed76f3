using System;
using System.Windows.Forms;
using Autofac;
using Ixletro.Client.Configuration.AutoCAD.IoC;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;
using Ixletro.Client.Setup.Installer.Bootstrapper.IoC;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime;

namespace Ixletro.Client.Setup.Installer.Bootstrapper
{
    static class Program
    {
        /// <summary>
        /// Builds the container, shows the main form and, once it is shown (views are swapped
        /// through it), starts looking for the supported apps.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var builder = new RapidPadContainerBuilder();
            builder.RegisterModule<CoreModule>();
            builder.RegisterModule<LoggingModule>();
            builder.RegisterModule<BootLoaderModule>();
            builder.RegisterModule<SetupModule>();
            builder.InitializeServiceLocator();

            var mainForm = RapidPadServiceLocator.Instance.Resolve<frmMain>();
            mainForm.Shown += (sender, args) => RapidPadServiceLocator.Instance.Resolve<InstallHandler>().Initialize();
            Application.Run(mainForm);
        }
    }
}
