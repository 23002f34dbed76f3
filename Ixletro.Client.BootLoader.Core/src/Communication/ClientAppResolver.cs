/*
 * Tracks whether the client app is reachable by polling it every 50 ms on a background thread
 * started by Initialize. While disconnected, each poll initializes the proxy, waits for a window
 * handle, registers this instance with the port and id from IInstanceServer, and confirms with a
 * heartbeat. While connected, each poll only sends the heartbeat. The result is cached for
 * IsInSync, SyncStatusChanged fires on every change, and Dispose stops polling and unregisters the
 * instance if it was connected.
 */
namespace Ixletro.Client.BootLoader.Core.Communication
{
    using System;
    using System.Threading;
    using Client.Logging;
	using Contracts.Communication;
	using Contracts;

    public class ClientAppResolver : IClientAppResolver
    {
        private readonly IClientAppClientProxy _clientAppClientProxy;
        private readonly IInstanceServer _instanceServer;
        private readonly ICommunicationSettingsFactory _communicationSettingsFactory;
        private readonly IPluginSettingsFactory _pluginSettingsFactory;
        private readonly IHandleDetector _handleDetector;
        private readonly IMessageWriter _messageWriter;
        private readonly ILogger _logger;

        /// <summary>
        /// Set to false by Dispose and read by the polling thread; the loop ends at its next check
        /// after the change.
        /// </summary>
        private bool _clientThreadShouldRun;
        private Thread _clientThread;
        /// <summary>
        /// Written only by the polling thread; IsInSync and Dispose read it from other threads.
        /// </summary>
        private bool _clientAppInSync;

        public event EventHandler SyncStatusChanged;

        public ClientAppResolver(IClientAppClientProxy clientAppClientProxy, IInstanceServer instanceServer, ICommunicationSettingsFactory communicationSettingsFactory, IPluginSettingsFactory pluginSettingsFactory, IHandleDetector handleDetector, IMessageWriter messageWriter, ILogger logger)
        {
            _clientAppClientProxy = clientAppClientProxy;
            _instanceServer = instanceServer;
            _communicationSettingsFactory = communicationSettingsFactory;
            _pluginSettingsFactory = pluginSettingsFactory;
            _handleDetector = handleDetector;
            _messageWriter = messageWriter;
            _logger = logger;
        }

        /// <summary>
        /// IInstanceServer must already be initialized, because the first poll reads its instance
        /// id and port. Otherwise that read throws, the error is reported, and the poll returns
        /// false.
        /// </summary>
        public void Initialize()
        {
            _clientThread = new Thread(ClientThreadRunner);
            _clientThreadShouldRun = true;
            _clientThread.IsBackground = true;
            _clientThread.Start();
        }

        public void Dispose()
        {
            try
            {
                _clientThreadShouldRun = false;

                // Waits for the current poll, including any remote call and the 50 ms sleep, so
                // the flag read below no longer changes.
                _clientThread.Join();
                _clientThread = null;

                // Unregistering is skipped when the instance never connected. Any failure in this
                // method is reported instead of thrown.
                if (_clientAppInSync)
                {
                    _clientAppClientProxy.UnregisterInstance(_instanceServer.GetInstanceId());
                    _messageWriter.WriteMessage("Disconnected from RapidPad...\n");
                }
            }
            catch (Exception ex)
            {
                ReportError(ex);
            }
        }

        public bool IsInSync()
        {
            return _clientAppInSync;
        }

        private void ClientThreadRunner()
        {
            while (_clientThreadShouldRun)
            {
                var prevStatus = _clientAppInSync;
                // Each transition, for example false to true after a successful registration,
                // raises SyncStatusChanged once, on this polling thread.
                _clientAppInSync = VerifyIfClientAppInSync();

                // Detect a status change, then notify
                if (prevStatus != _clientAppInSync && SyncStatusChanged != null)
                    SyncStatusChanged(this, new EventArgs());
                // With 50 ms between polls, a lost client app shows up on the first poll whose
                // heartbeat fails.
                Thread.Sleep(TimeSpan.FromMilliseconds(50));
            }
        }

        private bool VerifyIfClientAppInSync()
        {
            // Once connected, only the heartbeat is checked. A failed heartbeat makes the next
            // poll go through the full registration again.
            if (_clientAppInSync)
            {
                return PingClientAppHeartbeat();
            }
            try
            {
                _clientAppClientProxy.Initialize();

                var handle = _handleDetector.GetHandle();
                // No window handle yet: stay disconnected and retry on the next poll without
                // logging.
                if (handle == IntPtr.Zero)
                {
                    return false;
                }

                var instanceId = _instanceServer.GetInstanceId();

                // Registration runs again on every attempt while disconnected, for example after
                // the client app restarts.
                _clientAppClientProxy.RegisterInstance(_instanceServer.GetPortNumber(), handle, instanceId,
                    _pluginSettingsFactory.Type, _communicationSettingsFactory.CommunicationType);

                // Registration alone does not count as connected; the heartbeat reply must also
                // match.
                bool result = PingClientAppHeartbeat();

                if (result)
                {
                    _logger.Info($"Successfully connected to RapidPad app from Instance {instanceId}");
                    _messageWriter.WriteMessage("Connected to RapidPad...\n");
                }

                return result;
            }
            catch (Exceptions.ServiceNotAvailableException)
            {
                // An unreachable client app is expected while it is closed, so this is only logged
                // and not shown to the user.
                _logger.Info("Could not connect to RapidPad app.");
                return false;
            }
            catch (Exception ex)
            {
                // Other errors are shown to the user, and an error that persists repeats this on
                // every poll.
                ReportError(ex);
                return false;
            }
        }

        private bool PingClientAppHeartbeat()
        {
            try
            {
                // Connected only when the reply equals Constants.Communication.ClientAppHeartbeat,
                // the value ClientAppRemoteObject.Heartbeat returns.
                return _clientAppClientProxy.Heartbeat() == Constants.Communication.ClientAppHeartbeat;
            }
            catch (Exceptions.ServiceNotAvailableException)
            {
                _logger.Info("RemotePing failed. Likely the RapidPad app was open but exited.");
                return false;
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return false;
            }
        }

        private void ReportError(Exception ex)
        {
            _logger.Error("Error occured in AutoCadInstanceServer", ex);
            _messageWriter.WriteMessage("An error occured trying to communicate with RapidPad app.\n");
        }
    }
}
