/*
 * Remote object a plugin instance exposes. Execute hands each incoming AutoCadCommand to the
 * shared command handler's queue and returns before the command runs. Heartbeat answers with the
 * plugin heartbeat constant.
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
    public class AutoCadInstanceRemoteObject : MarshalByRefObject, IAutoCadPluginInstance
    {
	    public virtual void Execute(AutoCadCommand command)
	    {
		    var commandHandler = RapidPadServiceLocator.Instance.Resolve<ICommandHandler<AutoCadCommand>>();
		    commandHandler.QueueCommand(command);
	    }

	    public virtual string Heartbeat()
	    {
            return Constants.Communication.PluginInstanceHeartbeat;
	    }

        /// <summary>
        /// Returning a null lease tells .NET Remoting never to expire this object, so long idle
        /// periods between calls do not disconnect it.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "AutoCad MarshalByRef Initialization override.")]
        public override object InitializeLifetimeService()
        {
            return null;
        }
	}
}
