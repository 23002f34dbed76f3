/*
 * Command-handler lifecycle. The non-generic part lets callers initialize and dispose handlers
 * without knowing the command type.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.Commands
{
	using System;

	public interface ICommandHandler : IDisposable
	{
		void Initialize();
	}

    public interface ICommandHandler<in TCommand> : ICommandHandler
    {
        void QueueCommand(TCommand command);
    }
}
