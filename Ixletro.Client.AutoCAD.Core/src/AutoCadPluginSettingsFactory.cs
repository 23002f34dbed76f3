/*
 * Plugin settings factory whose one member reports the AutoCAD command type.
 */
using Ixletro.Client.BootLoader.Core.Communication;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Core.Domain;

namespace Ixletro.Client.AutoCAD.Core
{
    public class AutoCadPluginSettingsFactory: IPluginSettingsFactory
    {
        public CommandType Type { get { return CommandType.AutoCAD; } }
    }
}
