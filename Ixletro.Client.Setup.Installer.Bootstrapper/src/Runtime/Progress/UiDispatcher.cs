/*
 * Runs actions on the thread that built the dispatcher, using a hidden button's window to tell
 * whether a caller is on another thread and to marshal the call there.
 */
using System.Windows.Forms;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress
{
    public class UiDispatcher
    {
        private readonly Control _control;

        public UiDispatcher()
        {
            _control = new Button();
            // Its window ties the control to this thread; without one, no call is marshalled.
            _control.CreateControl();
        }

        public void RunOnUiThread(Newtonsoft.Json.Serialization.Action action)
        {
            // Invoke blocks the caller until the action has run on the creating thread, so that
            // thread must be pumping messages.
            if (_control.InvokeRequired)
                _control.Invoke(
                    new MethodInvoker(
                        delegate
                        {
                            action();
                        }));
            else
                action();
        }
    }
}
