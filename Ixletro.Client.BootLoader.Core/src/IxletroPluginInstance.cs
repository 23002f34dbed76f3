/*
 * Starts and stops the plugin's runtime services in a fixed order. Initialize brings up the
 * synchronization context, the instance server, the client-app resolver, the command handler and
 * configuration, then tells the user. Dispose stops them roughly in reverse. A failure in either
 * method is logged and stops the remaining steps instead of propagating.
 */
namespace Ixletro.Client.BootLoader.Core
{
    using System;
    using Contracts;
    using Contracts.Communication;
    using Contracts.Commands;
    using Logging;

	public class IxletroPluginInstance : IIxletroPluginInstance
    {
        private readonly IInstanceServer _instanceServer;
        private readonly ISynchronization _synchronization;
        private readonly ICommandHandler _commandHandler;
        private readonly IMessageWriter _messageWriter;
        private readonly IConfigurationController _configurationController;
        private readonly ILogger _logger;
        private readonly IClientAppResolver _clientAppResolver;

        public IxletroPluginInstance(IInstanceServer instanceServer, ISynchronization synchronization, ICommandHandler commandHandler, IMessageWriter messageWriter, IConfigurationController configurationController, ILogger logger, IClientAppResolver clientAppResolver)
        {
            _instanceServer = instanceServer;
            _synchronization = synchronization;
	        _commandHandler = commandHandler;
            _messageWriter = messageWriter;
            _configurationController = configurationController;
            _logger = logger;
            _clientAppResolver = clientAppResolver;
        }

        public void Initialize()
        {
            try
            {
                _logger.Debug(() => "Initializing IIxletroPluginInstance..");
                _synchronization.Initialize();
                // The instance server must start before the resolver, whose polling thread
                // immediately needs its instance id and port.
                _instanceServer.Initialize();
                _clientAppResolver.Initialize();
                _commandHandler.Initialize();
                _configurationController.Initialize();
                // Written only after every step succeeded. A failure at any step skips the later
                // steps and shows the error message instead.
                _messageWriter.WriteMessage("\nInitializing RapidPad...");
            }
            catch (Exception ex)
            {
                _logger.Error("Exception occured inside Initialize of IIxletroPluginInstance..", ex);
                _messageWriter.WriteMessage("An error occured while initializing RapidPad.");
            }
        }

        public void Dispose()
        {
            try
            {
                _logger.Debug(() => "Disposing IIxletroPluginInstance..");
                // The command worker stops first. Then the resolver stops, and it still needs the
                // instance server's id to unregister, so the instance server is disposed after it.
                _commandHandler.Dispose();
                _clientAppResolver.Dispose();
                _instanceServer.Dispose();
                _synchronization.Dispose();
            }
            catch (Exception ex)
            {
                _logger.Error("Exception occured inside Dispose of IIxletroPluginInstance..", ex);
            }
        }
    }
}
