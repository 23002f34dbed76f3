using System.ServiceModel;
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Core.Contracts.RemoteObjects;

namespace Ixletro.Client.BootLoader.Communication.Modern.Contracts
{
    [ServiceContract]
    public interface IWcfRevitPluginInstance : IRevitPluginInstance
    {
        /// <summary>
        /// When we call this method, if there's no error in the response, we know the service is up and running.  If not, we get an exception.
        /// If we want, we can then return to the client something like "The Revit Service is currently processing a command".
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        string Heartbeat();
        /// <summary>
        /// The command type must be serializable by WCF to cross the pipe.
        /// </summary>
        [OperationContract]
        void Execute(RevitCommand command);
    }
}
