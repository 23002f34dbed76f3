/*
 * Abstracts level-checked logging, with plain, exception-carrying and lazily built messages for
 * each of four levels.
 */
using System;

namespace Ixletro.Client.Logging
{
	public interface ILogger
	{
		bool IsDebugEnabled { get; }
		
		bool IsInfoEnabled { get; }
		
		bool IsWarnEnabled { get; }
	
		bool IsErrorEnabled { get; }

		void Debug(string message);

		/// <summary>
		/// The implementations shown call the function only when the level is enabled, so costly
		/// messages are skipped otherwise.
		/// </summary>
		void Debug(Func<string> func);

		void Debug(string message, Exception ex);

		void Info(string message);

		void Info(Func<string> func);

		void Info(string message, Exception ex);

		void Warn(string message);

		void Warn(Func<string> func);

		void Warn(string message, Exception ex);

		void Error(string message);

		void Error(Func<string> func);

		void Error(string message, Exception ex);
	}
}
