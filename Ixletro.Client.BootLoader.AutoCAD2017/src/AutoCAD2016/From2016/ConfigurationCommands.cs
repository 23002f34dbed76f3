using Autodesk.AutoCAD.Runtime;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;
using Ixletro.Client.BootLoader.Core.ErrorHandling;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.AutoCAD2016.From2016
{
    /// <summary>
    /// This class is used to generate command to perform some configuration related commands from inside AutoCAD.
    /// </summary>
    public class ConfigurationCommands
    {
        /// <summary>
        /// Setups the CUI menu for the RapidPad menu, and registers it with AutoCAD so it will be loaded every time AutoCAD starts.
        /// </summary>
        [CommandMethod("rpSetupCui")]
        public void SetupCui()
        {
            // Each step is queued as its own editor command rather than called directly, so the
            // steps run one after another on the host's command line once this command has
            // returned.
            RapidPadServiceLocator.Instance.Resolve<IErrorHandler>().Execute("SetupCui command", () =>
            {
                IAutoCadExecutor autoCadExecutor = RapidPadServiceLocator.Instance.Resolve<IAutoCadExecutor>();
                // The trailing space in each string acts as Enter, so the command runs instead of
                // sitting typed on the command line.
                autoCadExecutor.Execute("rpUnRegisterCui ");
                autoCadExecutor.Execute("rpDeleteCui ");
                autoCadExecutor.Execute("rpCreateCui ");
                autoCadExecutor.Execute("rpRegisterCui ");
                // Help filenames are set last because they are written into the menu that the
                // create step builds.
                autoCadExecutor.Execute("rpSetupHelpFilenames ");
            });
        }

        /// <summary>
        /// Unregisters the CUI file from AutoCAD.
        /// </summary>
        [CommandMethod("rpUnRegisterCui")]
        public void UnRegisterCui()
        {
            RapidPadServiceLocator.Instance.Resolve<IErrorHandler>().Execute("UnRegisterCui command", () =>
            {
                IConfigurationHandler configurationHandler = RapidPadServiceLocator.Instance.Resolve<IConfigurationHandler>();
                configurationHandler.UnRegisterCui();
            });
        }

        /// <summary>
        /// Setups the help filenames for the RapidPad menu in the CUI file.
        /// </summary>
        [CommandMethod("rpSetupHelpFilenames")]
        public void SetupHelpFilenames()
        {
            RapidPadServiceLocator.Instance.Resolve<IErrorHandler>().Execute("SetupHelpFilenames command", () =>
            {
                IConfigurationHandler configurationHandler = RapidPadServiceLocator.Instance.Resolve<IConfigurationHandler>();
                // Passes false to the handler; what the flag selects is decided inside
                // IConfigurationHandler.
                configurationHandler.SetupHelpFilenames(false);
            });
        }

        /// <summary>
        /// Deletes the RapidPad menu from the CUI file.
        /// </summary>
        [CommandMethod("rpDeleteCui")]
        public void DeleteCui()
        {
            RapidPadServiceLocator.Instance.Resolve<IErrorHandler>().Execute("DeleteCui command", () =>
            {
                IConfigurationHandler configurationHandler = RapidPadServiceLocator.Instance.Resolve<IConfigurationHandler>();
                configurationHandler.DeleteCui();
            });
        }

        /// <summary>
        /// Creates the RapidPad menu in the CUI file.
        /// </summary>
        [CommandMethod("rpCreateCui")]
        public void CreateCui()
        {
            RapidPadServiceLocator.Instance.Resolve<IErrorHandler>().Execute("CreateCui command", () =>
            {
                IConfigurationHandler configurationHandler = RapidPadServiceLocator.Instance.Resolve<IConfigurationHandler>();
                configurationHandler.CreateCui();
            });
        }

        /// <summary>
        /// Registers the CUI file with AutoCAD, such that it will be loaded each time AutoCAD starts.
        /// </summary>
        [CommandMethod("rpRegisterCui")]
        public void RegisterCui()
        {
            RapidPadServiceLocator.Instance.Resolve<IErrorHandler>().Execute("RegisterCui command", () =>
            {
                IConfigurationHandler configurationHandler = RapidPadServiceLocator.Instance.Resolve<IConfigurationHandler>();
                configurationHandler.RegisterCui();
            });
        }
    }
}
