/*
 * Runs queued commands on one background worker per command type. QueueCommand adds to a locked
 * first-in, first-out queue. The worker started by Initialize takes one command at a time and
 * passes it to InternalExecute. The queue, lock, thread and run flag are static, so all handlers
 * of the same TCommand share them.
 */
namespace Ixletro.Client.BootLoader.Core.Commands
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using Contracts.Commands;

	public class BaseCommandHandler<TCommand> : ICommandHandler<TCommand>
        where TCommand : new()
    {
        /// <summary>
        /// Static fields in a generic class exist once per closed type, so
        /// BaseCommandHandler&lt;A&gt; and BaseCommandHandler&lt;B&gt; each get their own queue and
        /// worker.
        /// </summary>
        private static readonly Queue<TCommand> Queue = new Queue<TCommand>();
        private static readonly object QueueLock = new object();
        private static Thread _thread;
        private static bool _isRunning;

	    public void Initialize()
        {
            // The worker is shared too: a second handler of the same type starts no other one.
            if (_thread != null)
                return;
		    _isRunning = true;
            _thread = new Thread(QueueThreadStart) {Name = "AutoCAD Command Executor", IsBackground = true};
            _thread.Start();
        }

        public void Dispose()
        {
            // Dispose on any instance stops the worker shared by that command type. Join waits for
            // the command in progress and the 5 ms sleep. Commands still queued stay in the queue
            // and run after a later Initialize.
            _isRunning = false;

            if (_thread != null)
            {
                _thread.Join();
                _thread = null;
            }
        }

        public void QueueCommand(TCommand command)
        {
            lock (QueueLock)
            {
                Queue.Enqueue(command);
            }
        }

        private void QueueThreadStart()
        {
            while (_isRunning)
            {
                var command = default(TCommand);
                lock (QueueLock)
                {
                    if (Queue.Count > 0)
                    {
                        command = Queue.Dequeue();
                    }
                }

                if (command != null)
                {
                    InternalExecute(command);
                }

                // Each pass takes at least 5 ms even when it ran a command, so fewer than 200
                // commands run per second.
                Thread.Sleep(TimeSpan.FromMilliseconds(5));
            }
        }

        /// <summary>
        /// Runs on the worker thread, not the caller's. Derived handlers override it; this base
        /// version discards the command.
        /// </summary>
        protected virtual void InternalExecute(TCommand command)
        {
        }
    }

}
