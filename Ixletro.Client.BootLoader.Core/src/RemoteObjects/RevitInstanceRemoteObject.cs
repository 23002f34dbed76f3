/*
 * Counterpart of the AutoCadCommand remote object for RevitCommand. Execute queues each command on
 * the handler resolved from RapidPadServiceLocator and returns before it runs. Heartbeat returns
 * the plugin heartbeat constant.
 */
namespace Ixletro.Client.BootLoader.Core.RemoteObjects
{
    using System;
    using System.Diagnostics.CodeAnalysis;
	using Client.AutoCAD.Model;
	using Client.Core.IoC;
	using Contracts.RemoteObjects;
	using Contracts.Commands;

    [Serializable]
    public class RevitInstanceRemoteObject : MarshalByRefObject, IRevitPluginInstance
    {
	    public virtual void Execute(RevitCommand command)
	    {
		    var commandHandler = RapidPadServiceLocator.Instance.Resolve<ICommandHandler<RevitCommand>>();
		    commandHandler.QueueCommand(command);
	    }

	    public virtual string Heartbeat()
	    {
		    return Constants.Communication.PluginInstanceHeartbeat;
	    }

        /// <summary>
        /// A null lease keeps the object reachable for the life of the process.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "AutoCad MarshalByRef Initialization override.")]
        public override object InitializeLifetimeService()
        {
            return null;
        }
	}
}
