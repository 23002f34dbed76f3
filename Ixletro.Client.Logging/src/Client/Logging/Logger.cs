/*
 * Provides static, lazily created access to a shared configurator and a default logger, both
 * replaceable through setters. Typed loggers are built fresh on each call using the shared
 * configurator.
 */
using Ixletro.Client.Logging.Contracts;

namespace Ixletro.Client.Logging
{
	public class Logger
	{
		private static ILog4NetConfigurator _defaultConfigurator;

		public static ILog4NetConfigurator DefaultConfigurator
		{
			get
			{
				if (_defaultConfigurator == null)
				{
					_defaultConfigurator = new DefaultLog4NetConfigurator();
				}

				return _defaultConfigurator;
			}
			// Replacing the configurator after DefaultLogger has been created does not affect that
			// logger.
			set { _defaultConfigurator = value; }
		}

		private static ILogger _defaultLogger;

		public static ILogger DefaultLogger
		{
			get
			{
				if (_defaultLogger == null)
				{
					_defaultLogger = new DefaultLog4NetLogger(DefaultConfigurator);
				}

				return _defaultLogger;
			}
			set { _defaultLogger = value; }
		}

		public static ILogger<TLogger> GetTypedLogger<TLogger>()
		{
			return new BaseTypedLog4NetLogger<TLogger>(DefaultConfigurator);
		}
	}
}
