/*
 * Opaque IIpcChannel handle around a remoting IChannel; only this assembly can create it or read
 * the channel back, as UnregisterChannel does.
 */
using Ixletro.Client.BootLoader.Core.Communication.Ipc;
using System.Runtime.Remoting.Channels;

namespace Ixletro.Client.BootLoader.Communication.Legacy
{
    public class IpcChannel : IIpcChannel
    {
        #region Properties
        internal IChannel Channel { get; private set; }
        #endregion

        #region Construction
        internal IpcChannel(IChannel channel)
        {       
            Channel = channel;
        }
        #endregion
    }
}
