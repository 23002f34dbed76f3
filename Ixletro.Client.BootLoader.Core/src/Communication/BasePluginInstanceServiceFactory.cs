/*
 * Base for factories that host the plugin-instance service. Derived classes call GetContractType
 * and GetServiceType to pick the contract and implementation types for the current plugin type
 * from the communication settings. Both methods read the plugin type again on every call.
 */
namespace Ixletro.Client.BootLoader.Core.Communication
{
    using System;
	using Contracts.Communication;
    using Ixletro.Core.Domain;

    public class BasePluginInstanceServiceFactory
    {
        private readonly IPluginSettingsFactory _pluginSettingsFactory;
        private readonly ICommunicationSettingsFactory _communicationSettingsFactory;

        /// <summary>
        /// Protected, so only derived factories can be built.
        /// </summary>
        protected BasePluginInstanceServiceFactory(IPluginSettingsFactory pluginSettingsFactory, ICommunicationSettingsFactory communicationSettingsFactory)
        {
            _pluginSettingsFactory = pluginSettingsFactory;
            _communicationSettingsFactory = communicationSettingsFactory;
        }

        protected Type GetContractType()
        {
            // Only CommandType.AutoCAD selects the AutoCAD types; every other value falls back to
            // the Revit types.
            return _pluginSettingsFactory.Type == CommandType.AutoCAD
                ? _communicationSettingsFactory.AutoCadInstanceContractType
                : _communicationSettingsFactory.RevitInstanceContractType;
        }

        /// <summary>
        /// Uses the same CommandType.AutoCAD test as GetContractType, so for a given Type value the
        /// service and contract types come from the same pair.
        /// </summary>
        protected Type GetServiceType()
        {
            return _pluginSettingsFactory.Type == CommandType.AutoCAD
                ? _communicationSettingsFactory.AutoCadInstanceServiceType
                : _communicationSettingsFactory.RevitInstanceServiceType;
        }
    }
}
