using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Core.Communication.Ipc;
using Ixletro.Client.BootLoader.Core.Exceptions;
using Ixletro.Client.Logging;
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

namespace Ixletro.Client.BootLoader.Communication.Legacy
{
    public class IpcChannelWrapper : IIpcChannelWrapper
    {
        #region Methods

        #region IIpcChannelWrapper Members
        public IDisposable RegisterServiceChannel(Type serviceType, string objectName, int portNumber = 0, bool ensureSecurity = false)
        {
            try
            {
                IChannel channel = RegisterChannel(portNumber, ensureSecurity);

                // Singleton mode makes remoting serve every client call on this object name from
                // one server object.
                var wellKnownTypeEntry = new WellKnownServiceTypeEntry(serviceType, objectName, WellKnownObjectMode.Singleton);
                RemotingConfiguration.RegisterWellKnownServiceType(wellKnownTypeEntry);

                // Constructing the type runs its constructor now; an exception it throws arrives
                // wrapped in TargetInvocationException, which the last catch block handles.
                Activator.CreateInstance(serviceType);

                IpcChannel ipcChannel = new IpcChannel(channel);
                return new IpcDisposable(ipcChannel);
            }
            catch (RemotingException remotingException)
            {
                // Matching is on the exact message text; any other remoting failure becomes
                // ServiceNotAvailableException.
                if (remotingException.Message.Contains("Access is denied."))
                {
                    throw new CommunicationPortNumberException();
                }
                else
                {
                    throw new ServiceNotAvailableException("inside IpcChannelWrapper", remotingException);
                }                
            }
            catch (System.Reflection.TargetInvocationException invocationException) when (invocationException.InnerException is InvalidOperationException)
            {
                // Mono's IpcChannel reports a port that another process already serves this way.
                throw new CommunicationPortNumberException();
            }
        }

        public TService RegisterClientChannel<TService>(string url, int portNumber = 0, bool ensureSecurity = false)
        {
            try
            {
                var alreadyRegisteredClientTypes = RemotingConfiguration.GetRegisteredWellKnownClientTypes();

                WellKnownClientTypeEntry currentClientTypeEntry = null;
                // Scans existing client registrations for TService; if several match, the last one
                // wins, and an entry whose ObjectType cannot be read is logged and skipped.
                foreach (WellKnownClientTypeEntry client in alreadyRegisteredClientTypes)
                {
                    try
                    {
                        if (client.ObjectType == typeof(TService))
                            currentClientTypeEntry = client;
                    }
                    catch (Exception ex)
                    {
                        Logger.DefaultLogger.Error("Exception occured in IpcChannelWrapper.RegisterClient, client.ObjectType", ex);
                    }
                }

                // TService is registered only the first time, so repeated calls add no new entry,
                // and an existing entry keeps the URL it was registered with.
                if (currentClientTypeEntry == null)
                {
                    var wellKnownClientEntry = new WellKnownClientTypeEntry(typeof(TService), url);
                    RemotingConfiguration.RegisterWellKnownClientType(wellKnownClientEntry);
                }

                // Connect returns a proxy for url; remote calls travel over the channel when
                // methods are invoked on it.
                return (TService)RemotingServices.Connect(typeof(TService), url);
            }
            catch (RemotingException remotingException)
            {
                // Both branches throw ServiceNotAvailableException; the message check changes only
                // the description text.
                if (remotingException.Message.Contains("The channel 'ipc' is already registered."))
                {
                    throw new ServiceNotAvailableException("inside IpcChannelWrapper, condition for already registered 'ipc' channel.", remotingException);
                }
                else
                {
                    throw new ServiceNotAvailableException("inside IpcChannelWrapper", remotingException);
                }
            }
        }

        private IChannel RegisterChannel(int portNumber = 0, bool ensureSecurity = false)
        {
            IChannel channel;
            if (portNumber != 0)
            {
                var serverProvider = new BinaryServerFormatterSinkProvider();
                // Low filter level limits which types the binary formatter will deserialize from
                // incoming calls.
                serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
                IDictionary props = new Hashtable();
                props["name"] = "ipc";
                props["port"] = portNumber.ToString();
                props["portName"] = string.Format("localhost:{0}", portNumber);
                channel = new System.Runtime.Remoting.Channels.Ipc.IpcChannel(props, null, serverProvider);
            }
            else
            {
                channel = new System.Runtime.Remoting.Channels.Ipc.IpcChannel();
            }

            // ensureSecurity is passed straight through as the channel's security flag.
            ChannelServices.RegisterChannel(channel, ensureSecurity);

            return channel;
        }

        public void UnregisterChannel(IIpcChannel channel)
        {
            // Only this assembly's IpcChannel carries the underlying IChannel, so any other
            // IIpcChannel implementation is rejected with a plain Exception.
            if (!(channel is IpcChannel))
                throw new Exception("Could not cast channel as IpcChannel.");

            var ipcChannel = channel as IpcChannel;
            ChannelServices.UnregisterChannel(ipcChannel.Channel);
        }

        public string GetServiceUrl(int portNumber, string objectName)
        {
            return string.Format("ipc://localhost:{0}/{1}", portNumber, objectName);
        }
        #endregion

        #endregion
    }
}
