/*
 * Gives the native handle of the AutoCAD main window, or IntPtr.Zero when AutoCAD has no main
 * window; the handle keeps IntPtr.Zero unless the lambda passed to the error handler assigns it.
 */
using System;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.ErrorHandling;

namespace Ixletro.Client.BootLoader.AutoCAD
{
	public class HandleDetector : IHandleDetector
	{
		private readonly IErrorHandler _errorHandler;

		public HandleDetector(IErrorHandler errorHandler)
		{
			_errorHandler = errorHandler;
		}

		public IntPtr GetHandle()
		{
			var handle = IntPtr.Zero;

			_errorHandler.Execute("IHandleDetector.GetHandle", () =>
			{
				if (Autodesk.AutoCAD.ApplicationServices.Application.MainWindow != null)
					handle = Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle;
			});

			// Callers see zero when no window was found.
			return handle;
		}
	}
}
