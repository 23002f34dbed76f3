/*
 * Runs an AutoCadCommand by passing each executor call through _synchronization.Invoke. When the
 * command asks for it and another command is already running, that command is cancelled first, and
 * then the new text is sent.
 */
using Ixletro.Client.AutoCAD.Core.Contracts;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Core.Commands;
using Ixletro.Client.BootLoader.Core.Contracts;

namespace Ixletro.Client.AutoCAD.Core
{
    public class AutoCadCommandHandler : BaseCommandHandler<AutoCadCommand>, IAutoCadCommandHandler
    {
        private readonly IAutoCadExecutor _autoCadExecutor;
        private readonly ISynchronization _synchronization;

        public AutoCadCommandHandler(IAutoCadExecutor autoCadExecutor, ISynchronization synchronization)
        {
            _autoCadExecutor = autoCadExecutor;
            _synchronization = synchronization;
        }

        protected override void InternalExecute(AutoCadCommand command)
        {
            if (command.ClearCurrentCommand)
            {
                if (_autoCadExecutor.IsCommandInProgress())
                {
                    _synchronization.Invoke(state => { _autoCadExecutor.CancelCurrentCommand(); }, null);
                }
            }

            // Trimming and then appending one space turns "  LINE " into "LINE ", so the executor
            // always receives exactly one trailing space.
            string replacedCommand = command.Command.Trim();
            replacedCommand += " ";
            _synchronization.Invoke(state =>
                {
                    // The text arrives as the Invoke state argument rather than being captured by
                    // the lambda.
                    string singleCommand = state as string;
                    _autoCadExecutor.Execute(singleCommand);
                    
                }, replacedCommand);
        }
    }
}
