using System;
using System.ServiceModel;
using Ixletro.Core.Domain;
using PluginCommunicationType = Ixletro.Client.Core.Communication.PluginCommunicationType;

namespace Ixletro.Client.BootLoader.Communication.Modern.Contracts
{
    [ServiceContract]
    public interface IWcfClientAppContract
    {
        /// <summary>
        /// Each add-in registers once with its instance id, window handle and transport type.
        /// </summary>
        [OperationContract]
        void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType commandType, PluginCommunicationType communicationType);

        /// <summary>
        /// Uses the same instance id that was passed at registration.
        /// </summary>
        [OperationContract]
        void UnregisterInstance(Guid instanceId);

        /// <summary>
        /// The window handle is passed so the app can show the window against the add-in's main
        /// window.
        /// </summary>
        [OperationContract]
        void ShowSettingsWindow(IntPtr mainWindowHandle);

        [OperationContract]
        void ShowAboutWindow(IntPtr mainWindowHandle);

        [OperationContract]
        void ShowCommandsWindow(IntPtr mainWindowHandle);

        /// <summary>
        /// When we call this method, if there's no error in the response, we know the service is up and running.  If not, we get an exception.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        string Heartbeat();
    }
}
