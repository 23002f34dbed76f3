/*
 * Handles a RevitCommand by passing it through ISynchronization's Invoke, whose callback then
 * hands it to the injected IRevitCommandExecutor.
 */
using Ixletro.Client.BootLoader.Core.Commands;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Revit.Core.Contracts;
using Ixletro.Client.AutoCAD.Model;

namespace Ixletro.Client.BootLoader.Revit.Core {

    public class RevitCommandHandler: BaseCommandHandler<RevitCommand> {

        private readonly ISynchronization _synchronization;
        private readonly IRevitCommandExecutor _revitCommandExecutor;

        public RevitCommandHandler(ISynchronization synchronization, IRevitCommandExecutor revitCommandExecutor) {
            _synchronization = synchronization;
            _revitCommandExecutor = revitCommandExecutor;
        }

        protected override void InternalExecute(RevitCommand command) {
            // The command goes in as the callback's state argument, which is why ExecuteOnUiThread
            // takes an object.
            _synchronization.Invoke(ExecuteOnUiThread, command);
        }

        private void ExecuteOnUiThread(object obj) {
            // If obj is not a RevitCommand, the as cast yields null, and that null is still passed
            // to QueueCommand.
            RevitCommand command = obj as RevitCommand;
            _revitCommandExecutor.QueueCommand(command);
        }

    }

}
