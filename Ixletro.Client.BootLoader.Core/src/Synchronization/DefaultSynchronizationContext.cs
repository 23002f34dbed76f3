/*
 * Marshals callbacks to the thread that called Initialize, using a hidden WinForms Control created
 * on that thread.
 */
namespace Ixletro.Client.BootLoader.Core.Synchronization
{
    using System.Threading;
    using System.Windows.Forms;
    using Contracts;

    public class DefaultSynchronizationContext : ISynchronization
    {
        /// <summary>
        /// Static, so every instance shares the control from the latest Initialize; Invoke needs
        /// Initialize to have run first.
        /// </summary>
        private static Control _control;

        public void Invoke(SendOrPostCallback sendOrPostDelegate, object state)
        {
            // Control.Invoke blocks until the callback finishes on the owning thread; when already
            // on that thread, the callback runs directly.
            if (_control.InvokeRequired)
            {
                _control.Invoke(sendOrPostDelegate, state);
                return;
            }

            sendOrPostDelegate(state);
        }

        public void Initialize()
        {
            _control = new Control();
            _control.CreateControl();
        }

        public void Dispose()
        {
            _control?.Dispose();
        }
    }
}
