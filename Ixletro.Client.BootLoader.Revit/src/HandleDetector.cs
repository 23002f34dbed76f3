/*
 * Returns the main window handle of the current process and caches it in a static field. A zero
 * handle does not count as cached, so the process is queried again on the next call.
 */
namespace Ixletro.Client.BootLoader.Revit
{
    using System.Diagnostics;

    using Ixletro.Client.BootLoader.Core.Contracts;

    public class HandleDetector : IHandleDetector
    {
        private static System.IntPtr _handle;

        public System.IntPtr GetHandle()
        {
            if (_handle != System.IntPtr.Zero)
                return _handle;

            var process = Process.GetCurrentProcess();
            _handle = process.MainWindowHandle;
            return _handle;
        }
    }
}
