/*
 * Checks that loggers resolved from a container write to the RapidPad log file under the
 * application data folder. It covers both ways of registering logging: the initializer helper and
 * the module on its own.
 */
using System;
using System.IO;
using Autofac;
using Ixletro.Client.Logging;
using Ixletro.Helper.IoC;
using Xunit;

namespace Ixletro.Shared.Tests
{
    public class LoggingTests
    {
        public static TheoryData<Func<ContainerBuilder, ContainerBuilder>> Registrations => new TheoryData<Func<ContainerBuilder, ContainerBuilder>>
        {
            LoggingIocInitializer.Include,
            builder => { builder.RegisterModule<LoggingModule>(); return builder; },
        };

        [Theory]
        [MemberData(nameof(Registrations))]
        public void LoggersFromTheContainerWriteThroughTheEmbeddedConfiguration(Func<ContainerBuilder, ContainerBuilder> register)
        {
            var container = register(new ContainerBuilder()).Build();
            // Fresh Guids make each line unique, since the log file keeps entries from earlier
            // runs and tests.
            var typedLine = Guid.NewGuid().ToString();
            var defaultLine = Guid.NewGuid().ToString();

            container.Resolve<ILogger<LoggingTests>>().Info(typedLine);
            container.Resolve<ILogger>().Error(defaultLine);

            var logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RapidPad", "Logs", "RapidPad.log");
            var log = File.ReadAllText(logFile);
            // The typed logger names the line after its type argument and the plain ILogger after
            // DefaultLog4NetLogger; the level is padded to five characters, hence two spaces after
            // INFO.
            Assert.Contains("INFO  Ixletro.Shared.Tests.LoggingTests - " + typedLine, log);
            Assert.Contains("ERROR Ixletro.Client.Logging.DefaultLog4NetLogger - " + defaultLine, log);
        }
    }
}
