/*
 * Returns the host main window's native handle, or IntPtr.Zero while no main window exists.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Ixletro.Client.BootLoader.Core.Contracts;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    public class HandleDetector : IHandleDetector
    {
        public IntPtr GetHandle()
        {
            return Application.MainWindow == null ?
                       IntPtr.Zero :
                       Application.MainWindow.Handle;
        }
    }
}
