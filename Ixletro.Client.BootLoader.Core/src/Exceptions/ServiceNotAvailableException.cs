/*
 * Defines an exception type that carries a message and can optionally wrap the exception that
 * caused it.
 */
using System;

namespace Ixletro.Client.BootLoader.Core.Exceptions
{
	public class ServiceNotAvailableException : Exception
	{
		/// <summary>
		/// Passes the cause to the base Exception, so it is readable through InnerException.
		/// </summary>
		public ServiceNotAvailableException(string message, Exception innerException) : base(message, innerException) { }

		public ServiceNotAvailableException(string message) : base(message) { }
	}
}
