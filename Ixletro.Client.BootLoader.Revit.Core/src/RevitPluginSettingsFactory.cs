/*
 * Provides the Revit IPluginSettingsFactory, whose Type property always reports CommandType.Revit.
 */
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Core.Domain;

namespace Ixletro.Client.BootLoader.Revit.Core {

    public class RevitPluginSettingsFactory : IPluginSettingsFactory {
        public CommandType Type { get { return CommandType.Revit; } }
    }

}
