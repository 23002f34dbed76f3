/*
 * Runs the CUI setup for the current AutoCAD when it supports CUI. If the stored state matches the
 * running app version, only the help filenames are refreshed; otherwise the full CUI setup runs
 * and the version is then recorded.
 */
using Autofac;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.ErrorHandling;
using HoveyTech.Framework.IoC;

namespace Ixletro.Client.AutoCAD.Core.Configuration
{
    public class ConfigurationController: IConfigurationController
    {
        private readonly IConfigurationStateHelper _configurationStateHelper;
        private readonly IAutoCadVersionInfo _autoCadVersionInfo;
        private readonly IServiceLocator _serviceLocator;

        public ConfigurationController(IConfigurationStateHelper configurationStateHelper, IAutoCadVersionInfo autoCadVersionInfo, IServiceLocator serviceLocator)
        {
            _configurationStateHelper = configurationStateHelper;
            _autoCadVersionInfo = autoCadVersionInfo;
            _serviceLocator = serviceLocator;
        }

        public void Initialize()
        {
            if(!_autoCadVersionInfo.SupportCui)
                return;

            // Resolved only after the SupportCui check, because AutoCadModule registers
            // IConfigurationHandler only when the version info names a handler type.
            IConfigurationHandler configurationHandler = _serviceLocator.Resolve<IConfigurationHandler>();
            if (_configurationStateHelper.HasCurrent())
            {
                configurationHandler.SetupHelpFilenames();
            }
            else
            {
                configurationHandler.SetupCui();
                // Saved after SetupCui, so if SetupCui throws, no record is written and the full
                // setup runs again on the next Initialize.
                _configurationStateHelper.SaveCurrentVersion();
            }
        }
    }
}
