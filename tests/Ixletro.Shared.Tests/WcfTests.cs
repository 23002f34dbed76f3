/*
 * Exercises the WCF transport without pipes. The app's remote object is created directly and
 * forwards to a recording app. A fake channel wrapper hands the add-in's proxy prepared client
 * contracts and records the hosts and clients the factories ask for. The tests check call
 * forwarding, recovery after a faulted channel, and which remote object and contract are hosted
 * for each command type.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Autofac;
using Ixletro.Client.BootLoader.Communication.Modern;
using Ixletro.Client.BootLoader.Communication.Modern.Contracts;
using Ixletro.Client.BootLoader.Communication.Modern.IoC;
using Ixletro.Client.BootLoader.Communication.Modern.RemoteObjects;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Core.Exceptions;
using Ixletro.Client.Core.Communication;
using Ixletro.Client.Core.Contracts.BootLoader;
using Ixletro.Client.Core.IoC;
using Ixletro.Core.Domain;
using Xunit;

namespace Ixletro.Shared.Tests
{
    /// <summary>
    /// The named-pipe transport does not run under Mono; these cover the logic around it.
    /// </summary>
    public class WcfTests
    {
        [Fact]
        public void AppRemoteObjectForwardsToTheAppsServices()
        {
            var app = new RecordingApp();
            var builder = new RapidPadContainerBuilder();
            builder.RegisterInstance(app).As<IPluginServerProxy>().As<IWindowProxy>();
            builder.InitializeServiceLocator();
            // The remote object takes no arguments; the RecordingApp it forwards to is the one
            // registered in the locator just above.
            var remote = new WcfClientAppRemoteObject();
            var id = Guid.NewGuid();

            remote.RegisterInstance(0, new IntPtr(7), id, CommandType.Revit, PluginCommunicationType.Wcf);
            remote.ShowSettingsWindow(new IntPtr(7));
            remote.ShowAboutWindow(new IntPtr(7));
            remote.ShowCommandsWindow(new IntPtr(7));
            remote.UnregisterInstance(id);

            // Heartbeat answers "Hi" itself, and RecordingApp has no heartbeat method, so no line
            // for it appears in app.Calls.
            Assert.Equal("Hi", remote.Heartbeat());
            Assert.Equal(new[] { $"Register 0 7 {id} Revit Wcf", "Settings 7", "About 7", "Commands 7", $"Unregister {id}" }, app.Calls);
        }

        [Fact]
        public void ProxyDropsAFaultedChannelAndCreatesANewOneOnInitialize()
        {
            var wrapper = new ChannelWrapper();
            wrapper.Contracts.Enqueue(new AppContract { Fails = true });
            wrapper.Contracts.Enqueue(new AppContract());
            var builder = new RapidPadContainerBuilder();
            builder.RegisterModule<WcfModule>();
            // Registered after the module, so Autofac resolves this fake instead of any wrapper
            // the module registers.
            builder.RegisterInstance(wrapper).As<IWcfChannelWrapper>();
            builder.InitializeServiceLocator();
            var proxy = RapidPadServiceLocator.Instance.Resolve<IClientAppClientProxy>();

            proxy.Initialize();
            // The first contract throws a CommunicationException, which the proxy wraps; a later
            // call of another method fails at once with no inner exception, because the faulted
            // channel was dropped.
            var lost = Assert.Throws<ServiceNotAvailableException>(() => proxy.Heartbeat());
            Assert.IsType<CommunicationException>(lost.InnerException);
            Assert.Null(Assert.Throws<ServiceNotAvailableException>(() => proxy.ShowAboutWindow(IntPtr.Zero)).InnerException);

            // Initialize asks the wrapper for a new client, which dequeues the working contract;
            // the two identical Clients entries show both clients target the same app address.
            proxy.Initialize();
            Assert.Equal("Hi", proxy.Heartbeat());
            Assert.Equal(new[] { "HtRp_Server/RapidPadServer", "HtRp_Server/RapidPadServer" }, wrapper.Clients);
        }

        [Theory]
        [InlineData(CommandType.AutoCAD, typeof(WcfAutoCadInstanceRemoteObject), typeof(IWcfAutoCadPluginInstance))]
        [InlineData(CommandType.Revit, typeof(WcfRevitInstanceRemoteObject), typeof(IWcfRevitPluginInstance))]
        public void AddInServiceIsHostedForItsCommandType(CommandType type, Type serviceType, Type contractType)
        {
            // The factory reads the type from PluginSettings, so the static is switched here and
            // restored in finally, leaving AutoCAD for later tests.
            PluginSettings.CurrentType = type;
            var wrapper = new ChannelWrapper();
            try
            {
                var factory = new WcfPluginInstanceServiceFactory(new WcfCommunicationSettingsFactory(), new WcfCommunicationHelper(), new PluginSettings(), wrapper);

                var state = factory.CreateService();

                // The port stays 0, and the instance id goes into the host's base path, so each
                // add-in instance gets its own address.
                Assert.Equal(0, state.PortNumber);
                Assert.Equal(new[] { $"{serviceType.Name} {contractType.Name} HtRp_Plugin_{state.InstanceId}/PluginExecutor" }, wrapper.Hosts);
            }
            finally
            {
                PluginSettings.CurrentType = CommandType.AutoCAD;
            }
        }

        private class ChannelWrapper : IWcfChannelWrapper
        {
            public readonly Queue<object> Contracts = new Queue<object>();
            public readonly List<string> Clients = new List<string>();
            public readonly List<string> Hosts = new List<string>();

            public IDisposable CreateHost(Type serviceType, Type contractType, string basePath, string objectName)
            {
                Hosts.Add($"{serviceType.Name} {contractType.Name} {basePath}/{objectName}");
                return null;
            }

            public TService CreateClient<TService>(string basePath, string objectName)
            {
                Clients.Add($"{basePath}/{objectName}");
                // Hands out the queued contracts in order; an empty queue makes Dequeue throw, so
                // each CreateClient needs a contract enqueued beforehand.
                return (TService)Contracts.Dequeue();
            }
        }

        private class AppContract : IWcfClientAppContract
        {
            public bool Fails;

            public void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType commandType, PluginCommunicationType communicationType) { }

            public void UnregisterInstance(Guid instanceId) { }

            public void ShowSettingsWindow(IntPtr mainWindowHandle) { }

            public void ShowAboutWindow(IntPtr mainWindowHandle) { }

            public void ShowCommandsWindow(IntPtr mainWindowHandle) { }

            /// <summary>
            /// Fails stands for a broken pipe: Heartbeat throws as a faulted channel would, while
            /// the other calls do nothing.
            /// </summary>
            public string Heartbeat() => Fails ? throw new CommunicationException("pipe closed") : "Hi";
        }
    }
}
