/*
 * Runs the add-in's and the companion app's IPC remoting objects against each other inside one
 * process. The add-in's instance server is built through the real container and called over a
 * client channel. The app-side proxy is checked before and after the app's remote object is
 * hosted. The plugin service factory runs against a fake wrapper that refuses ports. Each test
 * disposes what it hosts in a finally block, so the next test can open its own channel.
 */
using System;
using System.Linq;
using System.Runtime.Remoting;
using Autofac;
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Communication.Legacy;
using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Communication.Legacy.IoC;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.Contracts.Commands;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.Contracts.RemoteObjects;
using Ixletro.Client.BootLoader.Core.Exceptions;
using Ixletro.Client.BootLoader.Core.IoC;
using Ixletro.Client.BootLoader.Core.RemoteObjects;
using Ixletro.Client.Core.Communication;
using Ixletro.Client.Core.Contracts.BootLoader;
using Ixletro.Client.Core.IoC;
using Ixletro.Core.Domain;
using Xunit;

namespace Ixletro.Shared.Tests
{
    /// <summary>
    /// Mono allows one channel named "ipc" per process, so each test holds one at a time.
    /// </summary>
    public class IpcTests
    {
        /// <summary>
        /// Builds the add-in container with the IPC transport, the fake settings, no main window
        /// handle and a recording command handler. It returns the handler so a test can see what
        /// reached it; the tests resolve everything else from RapidPadServiceLocator.Instance
        /// afterwards.
        /// </summary>
        private static RecordingCommandHandler BuildAddIn()
        {
            var handler = new RecordingCommandHandler();
            var initializer = new ContainerInitializer().IncludeBase(typeof(NoHandleDetector)).IncludeIpc();
            initializer.Builder.RegisterType<PluginSettings>().As<IPluginSettingsFactory>();
            initializer.Builder.RegisterInstance(handler).As<ICommandHandler<AutoCadCommand>>();
            initializer.Build();
            return handler;
        }

        [Fact]
        public void InstanceServerServesTheAddInAndQueuesCommands()
        {
            var handler = BuildAddIn();
            var server = RapidPadServiceLocator.Instance.Resolve<IInstanceServer>();

            server.Initialize();
            IAutoCadPluginInstance client;
            try
            {
                // The server listens on the fixed plugin instance port and gets a non-empty
                // instance id; both go into the URL the client connects to.
                Assert.Equal(Constants.Communication.PluginInstancePortNumber, server.GetPortNumber());
                Assert.NotEqual(Guid.Empty, server.GetInstanceId());
                var url = RapidPadServiceLocator.Instance.Resolve<IIpcCommunicationHelper>().GetIpcPluginInstanceUrl(server.GetPortNumber(), server.GetInstanceId());
                client = new IpcChannelWrapper().RegisterClientChannel<IAutoCadPluginInstance>(url);

                Assert.Equal("Hello", client.Heartbeat());
                // The command travels through the channel to the handler registered in BuildAddIn,
                // and both its text and its flag must arrive unchanged.
                client.Execute(new AutoCadCommand { Command = "LINE", ClearCurrentCommand = true });
            }
            finally
            {
                server.Dispose();
            }

            var command = handler.Commands.Single();
            Assert.Equal("LINE", command.Command);
            Assert.True(command.ClearCurrentCommand);
            // After Dispose the server reports itself uninitialized, its remote object stops
            // answering, and asking it for an instance id throws.
            Assert.False(server.IsInitialized());
            // Mono's channel stops its connection threads without waiting for them to end.
            System.Threading.Thread.Sleep(200);
            Assert.Throws<RemotingException>(() => client.Heartbeat());
            Assert.ThrowsAny<Exception>(() => server.GetInstanceId());
        }

        [Fact]
        public void ProxyDropsALostAppAndReachesItAgainAfterInitialize()
        {
            BuildAddIn();
            var app = new RecordingApp();
            var server = RapidPadServiceLocator.Instance.Resolve<IInstanceServer>();
            var proxy = RapidPadServiceLocator.Instance.Resolve<IClientAppClientProxy>();

            // The add-in is up, the app is not.
            server.Initialize();
            try
            {
                proxy.Initialize();
                // The first call finds no app and wraps the remoting failure. The second throws
                // with no inner exception, which shows the proxy dropped the channel and does not
                // retry until Initialize runs again.
                var lost = Assert.Throws<ServiceNotAvailableException>(() => proxy.Heartbeat());
                Assert.IsType<RemotingException>(lost.InnerException);
                Assert.Null(Assert.Throws<ServiceNotAvailableException>(() => proxy.Heartbeat()).InnerException);
            }
            finally
            {
                server.Dispose();
            }

            // The app comes up and hosts its remote object, as the companion app does.
            var builder = new RapidPadContainerBuilder();
            // A second container with the IPC module and RecordingApp as both app services stands
            // in for the companion app; the proxy resolved from the first container is reused.
            builder.RegisterModule<IpcModule>();
            builder.RegisterInstance(app).As<IPluginServerProxy>().As<IWindowProxy>();
            builder.InitializeServiceLocator();
            var wrapper = RapidPadServiceLocator.Instance.Resolve<IIpcChannelWrapper>();
            // Hosts the app's remote object under the fixed app object name and port, where
            // proxy.Initialize looks for it.
            var host = wrapper.RegisterServiceChannel(typeof(ClientAppRemoteObject), Constants.Communication.ClientAppIpcObjectName, Constants.Communication.ClientAppPortNumber);
            try
            {
                proxy.Initialize();
                var id = Guid.NewGuid();
                var handle = new IntPtr(42);
                Assert.Equal(Constants.Communication.ClientAppHeartbeat, proxy.Heartbeat());
                proxy.RegisterInstance(9091, handle, id, CommandType.AutoCAD, PluginCommunicationType.Ipc);
                proxy.ShowSettingsWindow(handle);
                proxy.ShowAboutWindow(handle);
                proxy.ShowCommandsWindow(handle);
                proxy.UnregisterInstance(id);

                // Each proxy call arrives once, in the order made, with its arguments unchanged.
                Assert.Equal(new[] { $"Register 9091 42 {id} AutoCAD Ipc", "Settings 42", "About 42", "Commands 42", $"Unregister {id}" }, app.Calls);
            }
            finally
            {
                // Disposing the host frees the process's one IPC channel for the next test.
                host.Dispose();
            }
        }

        [Fact]
        public void ServiceFactoryMovesToTheNextPortWhileOneIsTakenUpToTheLimit()
        {
            // Ports below 9093 throw the port-taken exception, so the factory has to step past
            // them and settle on 9093.
            var wrapper = new PortTakingWrapper { FreeFrom = 9093 };
            var factory = new IpcPluginInstanceServiceFactory(new IpcCommunicationSettingsFactory(), new PluginSettings(), new IpcCommunicationHelper(wrapper), wrapper);

            var state = factory.CreateService();

            Assert.Equal(9093, state.PortNumber);
            Assert.Equal(typeof(AutoCadInstanceRemoteObject), wrapper.ServiceType);
            // The object name embeds the generated instance id, so each add-in instance gets its
            // own remote object URL.
            Assert.Equal($"RapidPad_AutoCADInstanceRemoteObject_{state.InstanceId}.rem", wrapper.ObjectName);

            // With every port refused, the factory stops at its limit with a plain Exception, the
            // exact type Assert.Throws requires.
            wrapper.FreeFrom = int.MaxValue;
            Assert.Contains("PortNumber limit", Assert.Throws<Exception>(() => factory.CreateService()).Message);
        }

        private class PortTakingWrapper : IIpcChannelWrapper
        {
            public int FreeFrom;
            public Type ServiceType;
            public string ObjectName;

            public IDisposable RegisterServiceChannel(Type serviceType, string objectName, int portNumber = 0, bool ensureSecurity = false)
            {
                if (portNumber < FreeFrom)
                    throw new CommunicationPortNumberException();
                ServiceType = serviceType;
                ObjectName = objectName;
                return null;
            }

            public TService RegisterClientChannel<TService>(string url, int portNumber = 0, bool ensureSecurity = false) => throw new NotSupportedException();

            public void UnregisterChannel(Ixletro.Client.BootLoader.Core.Communication.Ipc.IIpcChannel channel) => throw new NotSupportedException();

            /// <summary>
            /// Delegates to the real wrapper so service URLs are built as they are outside tests;
            /// the client-side members throw, so any use of them by the factory would fail the
            /// test.
            /// </summary>
            public string GetServiceUrl(int portNumber, string objectName) => new IpcChannelWrapper().GetServiceUrl(portNumber, objectName);
        }
    }
}
