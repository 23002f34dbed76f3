/*
 * Receives Revit commands over WCF. Execute resolves ICommandHandler<RevitCommand> from
 * RapidPadServiceLocator on every call and passes the command to QueueCommand. Heartbeat returns
 * the plugin-instance heartbeat constant.
 */
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Commands;
using Ixletro.Client.Core.IoC;

namespace Ixletro.Client.BootLoader.Communication.Modern.RemoteObjects
{
    public class WcfRevitInstanceRemoteObject : IWcfRevitPluginInstance
    {
        public void Execute(RevitCommand command)
        {
            ICommandHandler<RevitCommand> commandHandler = RapidPadServiceLocator.Instance.Resolve<ICommandHandler<RevitCommand>>();
            commandHandler.QueueCommand(command);
        }

        public string Heartbeat()
        {
            return Core.Constants.Communication.PluginInstanceHeartbeat;
        }
    }
}
