/*
 * Pairs a contract object with a channel lifetime. IpcDisposableContract unregisters its channel
 * on Dispose through the base class, while IpcDummyDisposableContract carries a contract with no
 * channel and makes Dispose do nothing.
 */
using Ixletro.Client.BootLoader.Core.Communication.Ipc;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;

namespace Ixletro.Client.BootLoader.Communication.Legacy
{
    public class IpcDisposableContract<TContract> : IpcDisposable, IDisposableContract<TContract>
    {
        #region Properties
        public TContract Contract { get; private set; }
        #endregion

        #region Construction
        internal IpcDisposableContract(TContract contract, IIpcChannel channel)
            : base(channel)
        {
            Contract = contract;
        }
        #endregion
    }

    public class IpcDummyDisposableContract<TContract> : IpcDisposable, IDisposableContract<TContract>
    {
        #region Properties
        public TContract Contract { get; private set; }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Empty override, so disposing never touches the service locator or any channel.
        /// </summary>
        public override void Dispose()
        {
            
        }
        #endregion

        #region Construction
        internal IpcDummyDisposableContract(TContract contract)
            : base(null)
        {
            Contract = contract;
        }
        #endregion
    }
}
