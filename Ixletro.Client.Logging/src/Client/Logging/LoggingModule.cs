/*
 * Registers the logging types with Autofac, each resolved as a new instance per dependency, with
 * the configurator type chosen by the caller.
 */
using System;
using Autofac;
using Ixletro.Client.Logging.Contracts;

namespace Ixletro.Client.Logging
{
	public class LoggingModule : Module
	{
		private readonly Type _configuratorType;

		public LoggingModule()
			: this(null)
		{
		}

		public LoggingModule(Type configuratorType = null)
		{
			// A null argument falls back to DefaultLog4NetConfigurator; the type is registered as
			// ILog4NetConfigurator, so it must implement that interface.
			_configuratorType = configuratorType ?? typeof(DefaultLog4NetConfigurator);
		}

		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);
			builder.RegisterType<DefaultLog4NetLogger>()
				.As<ILogger>()
				.InstancePerDependency();

			builder.RegisterType(_configuratorType)
				.As<ILog4NetConfigurator>()
				.InstancePerDependency();

			builder.RegisterGeneric(typeof (BaseTypedLog4NetLogger<>))
				.As(typeof(ILogger<>))
				.InstancePerDependency();
		}
	}
}
