/*
 * Disposable handle returned by RegisterServiceChannel; disposing it unregisters the hosted
 * channel.
 */
using Ixletro.Client.BootLoader.Communication.Legacy.Contracts;
using Ixletro.Client.BootLoader.Core.Communication.Ipc;
using Ixletro.Client.Core.IoC;
using System;

namespace Ixletro.Client.BootLoader.Communication.Legacy
{
    public class IpcDisposable : IDisposable
    {
        #region Fields
        private readonly IIpcChannel _channel;
        #endregion

        #region IDisposable Members
        public virtual void Dispose()
        {
            // A null channel makes Dispose do nothing.
            if (_channel != null)
            {
                // The wrapper is resolved from the service locator at disposal time, because this
                // object holds only the channel; the locator must still be usable when Dispose
                // runs.
                var channelWrapper = RapidPadServiceLocator.Instance.Resolve<IIpcChannelWrapper>();
                channelWrapper.UnregisterChannel(_channel);
            }
        }
        #endregion

        #region Construction
        internal IpcDisposable(IIpcChannel channel)
        {
            _channel = channel;
        }
        #endregion
    }
}
