/*
 * Owns the plugin-instance service for this process. Initialize asks IPluginInstanceServiceFactory
 * to create it once and keeps the returned PluginInstanceState, whose id and port are then served
 * to callers. Dispose releases the service through its Disposable and clears the state, so a later
 * Initialize can create a new one.
 */
namespace Ixletro.Client.BootLoader.Core.Communication
{
    using System;
    using Client.Logging;
    using Contracts.Communication;

    public class InstanceServer : IInstanceServer
    {
        private readonly IPluginInstanceServiceFactory _pluginInstanceServiceFactory;
        private readonly ILogger _logger;

        private bool _isInitialized;
        private PluginInstanceState _instanceState;

        public InstanceServer(IPluginInstanceServiceFactory pluginInstanceServiceFactory,
            ILogger logger)
        {
            _pluginInstanceServiceFactory = pluginInstanceServiceFactory;
            _logger = logger;
        }

        public void Initialize()
        {
            // Repeated calls do nothing while initialized, so only one service exists at a time.
            if (!_isInitialized)
            {
                _instanceState = _pluginInstanceServiceFactory.CreateService();

                _logger.Debug($"Initialized IAutoCadInstanceServer on instance {_instanceState.InstanceId}");

                _isInitialized = true;
            }
        }

        public void Dispose()
        {
            if (_isInitialized)
            {
                _logger.Debug("Inside Dispose of IAutoCadInstanceServer");
                // Releases whatever the factory returned as Disposable; the id and port are
                // unavailable from here until the next Initialize.
                _instanceState.Disposable.Dispose();
                _instanceState = null;
                _isInitialized = false;
            }
        }

        public bool IsInitialized()
        {
            return _isInitialized;
        }

        public int GetPortNumber()
        {
            ValidateInitialized();
            return _instanceState.PortNumber;
        }

        public Guid GetInstanceId()
        {
	        ValidateInitialized();
		    return _instanceState.InstanceId;
        }

	    /// <summary>
	    /// GetPortNumber and GetInstanceId throw a plain Exception before Initialize or after
	    /// Dispose, instead of returning empty values.
	    /// </summary>
	    private void ValidateInitialized()
	    {
		    if (!_isInitialized)
		    {
			    throw new Exception("IInstanceServer is not initialized.");
		    }
	    }
    }

    public class PluginInstanceState
    {
        public Guid InstanceId { get; }
        public IDisposable Disposable { get; }
        public int PortNumber { get; }

        /// <summary>
        /// PortNumber stays 0 when the factory supplies none.
        /// </summary>
        public PluginInstanceState(Guid instanceId, IDisposable disposable, int portNumber = 0)
        {
            InstanceId = instanceId;
            Disposable = disposable;
            PortNumber = portNumber;
        }
    }
}
