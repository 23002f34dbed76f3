// Stands in for the RapidPad companion app (rapidpad.exe): hosts the project's own
// ClientAppRemoteObject on the app's IPC port, prints what the add-ins ask of it, and sends the
// lines typed on standard input to the registered add-ins as AutoCAD commands.
using System;
using System.Collections.Generic;
using Autofac;
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Communication.Legacy.IoC;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.Contracts.RemoteObjects;
using Ixletro.Client.BootLoader.Core.RemoteObjects;
using Ixletro.Client.Core.Communication;
using Ixletro.Client.Core.Contracts.BootLoader;
using Ixletro.Client.Core.IoC;
using Ixletro.Core.Domain;

namespace RapidPadStandIn
{
    /// <summary>
    /// A line is sent as the command; a leading "!" sends the rest with ClearCurrentCommand set.
    /// The app ends at the end of its input.
    /// </summary>
    public class Program : IPluginServerProxy, IWindowProxy
    {
        private readonly Dictionary<Guid, int> _instances = new Dictionary<Guid, int>();

        public static void Main()
        {
            var app = new Program();
            var builder = new RapidPadContainerBuilder();
            builder.RegisterModule<IpcModule>();
            builder.RegisterInstance(app).As<IPluginServerProxy>().As<IWindowProxy>();
            builder.InitializeServiceLocator();
            var channel = RapidPadServiceLocator.Instance.Resolve<IIpcChannelWrapper>().RegisterServiceChannel(typeof(ClientAppRemoteObject),
                Constants.Communication.ClientAppIpcObjectName, Constants.Communication.ClientAppPortNumber);
            Console.WriteLine("RapidPad is running.");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var clear = line.StartsWith("!");
                app.Send(new AutoCadCommand { Command = clear ? line.Substring(1) : line, ClearCurrentCommand = clear });
            }
            channel.Dispose();
        }

        private void Send(AutoCadCommand command)
        {
            KeyValuePair<Guid, int>[] instances;
            lock (_instances)
                instances = new List<KeyValuePair<Guid, int>>(_instances).ToArray();
            foreach (var instance in instances)
            {
                try
                {
                    var url = RapidPadServiceLocator.Instance.Resolve<IIpcCommunicationHelper>().GetIpcPluginInstanceUrl(instance.Value, instance.Key);
                    RapidPadServiceLocator.Instance.Resolve<IIpcChannelWrapper>().RegisterClientChannel<IAutoCadPluginInstance>(url).Execute(command);
                    Console.WriteLine($"Sent '{command.Command}' (clear {command.ClearCurrentCommand}) to {instance.Key}");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Could not send to {instance.Key}: {ex.Message}");
                }
            }
        }

        public void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType type, PluginCommunicationType communicationType)
        {
            lock (_instances)
                _instances[instanceId] = portNumber;
            Console.WriteLine($"RegisterInstance port {portNumber}, window {mainWindowHandle}, instance {instanceId}, {type}, {communicationType}");
        }

        public void UnregisterInstance(Guid instanceId)
        {
            lock (_instances)
                _instances.Remove(instanceId);
            Console.WriteLine($"UnregisterInstance {instanceId}");
        }

        public void ShowSettingsWindow(IntPtr mainWindowHandle) => Console.WriteLine($"ShowSettingsWindow over window {mainWindowHandle}");

        public void ShowAboutWindow(IntPtr mainWindowHandle) => Console.WriteLine($"ShowAboutWindow over window {mainWindowHandle}");

        public void ShowCommandsWindow(IntPtr mainWindowHandle) => Console.WriteLine($"ShowCommandsWindow over window {mainWindowHandle}");
    }
}
