using System;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.AutoCAD.ApplicationServices;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.ErrorHandling;

namespace Ixletro.Client.BootLoader.AutoCAD
{
	public class AutoCadVersionedExecutor : IAutoCadExecutor
	{
		private readonly IErrorHandler _errorHandler;
		/// <summary>
		/// Static so the selected entry point is chosen once and shared by all instances.
		/// </summary>
		private static ExecuteCommandDelegate _executeCommandMethod;

		/// <summary>
		/// Initializes a new instance of <see cref="AutoCadVersionedExecutor"/>.
		/// </summary>
		/// <param name="errorHandler">Handler for dealing with errors</param>
		public AutoCadVersionedExecutor(IErrorHandler errorHandler)
		{
			_errorHandler = errorHandler;
		}

		/// <summary>
		/// The decorated export names differ by pointer width, so both bindings are declared and
		/// one is picked at runtime.
		/// </summary>
		[DllImport("acad.exe", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, EntryPoint = "?acedPostCommand@@YAHPEB_W@Z")]
		[SuppressUnmanagedCodeSecurity]
		private static extern int acedPostCommand64(string strExpr);

		[DllImport("acad.exe", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, EntryPoint = "?acedPostCommand@@YAHPB_W@Z")]
		[SuppressUnmanagedCodeSecurity]
		private static extern int acedPostCommand32(string strExpr);

		/// <summary>
		/// Executes the supplied command
		/// </summary>
		/// <param name="command">The command to be executed.</param>
		public void Execute(string command, bool echo = true)
		{
			_errorHandler.Execute("IAutoCadExecutor.Execute", () =>
			{
				InitializeDelegate();
				// The command is posted to the host rather than run synchronously, so it takes
				// effect after this call returns.
				_executeCommandMethod(command);
			});
		}

		/// <summary>
		/// Cancels the current executing command.
		/// </summary>
		public void CancelCurrentCommand()
		{
			_errorHandler.Execute("IAutoCadExecutor.CancelCurrentCommand", () =>
			{
				InitializeDelegate();
				_executeCommandMethod("CANCELCMD");
			});
		}

		/// <summary>
		/// Determines whether a command is in progress for the current document.
		/// </summary>
		public bool IsCommandInProgress()
		{
			// Stays false if reading the system variable fails inside the error handler.
			var inProgress = false;

			_errorHandler.Execute("IAutoCadExecutor.IsCommandInProgress", () =>
			{
				var commandNames = Application.GetSystemVariable("CMDNAMES") as string;
				// CMDNAMES holds the active command names; empty or null means nothing is running.
				inProgress = !string.IsNullOrEmpty(commandNames);
			});

			return inProgress;
		}

		private void InitializeDelegate()
		{
			// Not locked, so concurrent first calls may both assign; both pick the same entry
			// point.
			if (_executeCommandMethod == null)
			{
				// The export follows the host process: a 32-bit AutoCAD on a 64-bit system has
				// only the 32-bit one.
				if (Environment.Is64BitProcess)
					_executeCommandMethod = acedPostCommand64;
				else
					_executeCommandMethod = acedPostCommand32;
			}
		}
	}
}
