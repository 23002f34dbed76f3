/*
 * Registers log4net-backed logger and configurator implementations on a caller-supplied Autofac
 * builder, returning it so registrations can be chained.
 */
using Autofac;
using Ixletro.Client.Logging;
using Ixletro.Client.Logging.Contracts;

namespace Ixletro.Helper.IoC
{
    public static class LoggingIocInitializer
    {
        public static ContainerBuilder Include(ContainerBuilder builder)
        {
            builder.RegisterType<DefaultLog4NetLogger>().As<ILogger>();
            builder.RegisterType<DefaultLog4NetConfigurator>().As<ILog4NetConfigurator>();
            // An open generic registration, so resolving ILogger<T> for any T yields
            // BaseTypedLog4NetLogger<T> with the same type argument.
            builder.RegisterGeneric(typeof(BaseTypedLog4NetLogger<>)).As(typeof(ILogger<>));

            return builder;
        }
    }
}
