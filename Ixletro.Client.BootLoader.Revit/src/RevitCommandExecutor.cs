/*
 * Runs a Revit command by passing its command identifier string to the UI framework's command
 * handler service. Any exception from that call is logged with the identifier and not rethrown, so
 * the caller gets no failure signal.
 */
using System;
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Core.Extensions;
using Ixletro.Client.BootLoader.Revit.Core.Contracts;
using Ixletro.Client.Logging;

namespace Ixletro.Client.BootLoader.Revit
{
    public class RevitCommandExecutor : IRevitCommandExecutor
    {
        private readonly ILogger _logger;

        public RevitCommandExecutor(ILogger<RevitCommandExecutor> logger)
        {
            _logger = logger;
        }

        public void QueueCommand(RevitCommand command)
        {
            try
            {
                UIFrameworkServices.CommandHandlerService.invokeCommandHandler(command.Command);
            }
            catch(Exception e)
            {
                _logger.Error("Exception inside QueueCommand {0}".FormatWith(command.Command), e);
            }
        }
    }
}
