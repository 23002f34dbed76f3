using System;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.ErrorHandling;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    /// <summary>
    /// This class is used in order to determine the handle of AutoCAD
    /// </summary>
    public class HandleDetector : IHandleDetector
    {
        private readonly IErrorHandler _errorHandler;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="errorHandler">The error handler to be used while handling any exceptions</param>
        public HandleDetector(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Gets the handle of AutoCAD
        /// </summary>
        /// <returns>A IntPtr object containing the handle</returns>
        public IntPtr GetHandle()
        {
            // Returns IntPtr.Zero when the main window does not exist or reading it throws.
            var handle = IntPtr.Zero;
            _errorHandler.Execute("IHandleDetector.GetHandle", () =>
            {
                // MainWindow can be null while the host is still starting, so it is checked before
                // reading Handle.
                if (Application.MainWindow != null) handle = Application.MainWindow.Handle;
            });
            return handle;
        }
    }
}
