/*
 * Adapts a log4net ILog to ILogger. The base class forwards every call to the protected Logger
 * field, which each subclass assigns in its constructor before any call is made. The typed logger
 * runs the configurator, fetches a log4net logger named after T, and sets that logger's level from
 * the overridable Level property. The default logger runs the configurator and uses a logger named
 * after its own class. Running the configurator first means log4net is set up before the first
 * logger is obtained.
 */
using Ixletro.Client.Logging.Contracts;

namespace Ixletro.Client.Logging
{
	public class BaseLog4NetLogger : ILogger
	{
		protected log4net.ILog Logger;

		public bool IsDebugEnabled
		{
			get { return Logger.IsDebugEnabled; }
		}

		public bool IsErrorEnabled
		{
			get { return Logger.IsErrorEnabled; }
		}

		public bool IsInfoEnabled
		{
			get { return Logger.IsInfoEnabled; }
		}

		public bool IsWarnEnabled
		{
			get { return Logger.IsWarnEnabled; }
		}

		public void Debug(string message, System.Exception exception)
		{
			Logger.Debug(message, exception);
		}

		public void Debug(string message)
		{
			Logger.Debug(message);
		}

		public void Error(string message, System.Exception exception)
		{
			Logger.Error(message, exception);
		}

		public void Error(string message)
		{
			Logger.Error(message);
		}

		public void Info(string message, System.Exception exception)
		{
			Logger.Info(message, exception);
		}

		public void Info(string message)
		{
			Logger.Info(message);
		}

		public void Warn(string message, System.Exception exception)
		{
			Logger.Warn(message, exception);
		}

		public void Warn(string message)
		{
			Logger.Warn(message);
		}

		/// <summary>
		/// The Func overloads build the message only when the level is enabled, then hand it to the
		/// string overload.
		/// </summary>
		public void Debug(Func<string> func)
		{
			if(IsDebugEnabled) Debug(func());
		}

		public void Info(Func<string> func)
		{
			if(IsInfoEnabled) Info(func());
		}

		public void Warn(Func<string> func)
		{
			if(IsWarnEnabled) Warn(func());
		}

		public void Error(Func<string> func)
		{
			if(IsErrorEnabled) Error(func());
		}
	}

	public class BaseTypedLog4NetLogger<T> : BaseLog4NetLogger, ILogger<T>
	{
		public BaseTypedLog4NetLogger(ILog4NetConfigurator log4NetConfigurator)
		{
			log4NetConfigurator.Configure();
			Logger = log4net.LogManager.GetLogger(typeof (T));

			ConfigureLogger();
		}

		private void ConfigureLogger()
		{
			// Only hierarchy loggers expose a settable Level, so any other implementation keeps
			// the level it was configured with.
			var log4NetLogger = Logger.Logger as log4net.Repository.Hierarchy.Logger;
			if (log4NetLogger == null) return;

			log4NetLogger.Level = Level;
		}

		/// <summary>
		/// Defaults to All, so this logger itself filters nothing; override it to restrict output.
		/// </summary>
		public virtual log4net.Core.Level Level
		{
			get { return log4net.Core.Level.All; }
		}
	}

	public class DefaultLog4NetLogger : BaseLog4NetLogger
	{
		public DefaultLog4NetLogger(ILog4NetConfigurator log4NetConfigurator)
		{
			log4NetConfigurator.Configure();
			Logger = log4net.LogManager.GetLogger(typeof(DefaultLog4NetLogger));
		}
	}
}
