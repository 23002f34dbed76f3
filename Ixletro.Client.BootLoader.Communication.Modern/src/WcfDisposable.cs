using System;
using System.ServiceModel;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;

namespace Ixletro.Client.BootLoader.Communication.Modern
{
    /// <summary>
    /// Wraps the serviceHost in a generic IDisposable.
    /// As of now, there isn't a need to access the contract, so the constructor doesn't take a contract instance.
    /// </summary>
    public class WcfDisposable: IDisposable
    {
        private readonly ServiceHost _serviceHost;

        internal WcfDisposable(ServiceHost serviceHost)
        {
            _serviceHost = serviceHost;
        }

        /// <summary>
        /// Closes the host and stops listening; calling it more than once relies on ServiceHost
        /// tolerating a second Close.
        /// </summary>
        public void Dispose()
        {
            if (_serviceHost != null)
            {
                _serviceHost.Close();
            }
        }
    }

    /// <summary>
    /// Pairs a host with a contract object so both can be handed out together and the host closed
    /// through Dispose.
    /// </summary>
    public class WcfDisposableContract<TContract>: WcfDisposable, IDisposableContract<TContract>
    {
        public TContract Contract { get; }

        internal WcfDisposableContract(TContract contract, ServiceHost serviceHost)
            : base(serviceHost)
        {
            Contract = contract;
        }
    }
}
