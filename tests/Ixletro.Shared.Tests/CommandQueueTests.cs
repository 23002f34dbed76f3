/*
 * Checks that two initialized handlers of one command type run commands queued on one of them one
 * at a time and in queue order. A slow handler records each command it runs and the most commands
 * it saw running at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Ixletro.Client.BootLoader.Core.Commands;
using Xunit;

namespace Ixletro.Shared.Tests
{
    public class CommandQueueTests
    {
        public class QueuedCommand
        {
            public int Number;
        }

        private class SlowHandler : BaseCommandHandler<QueuedCommand>
        {
            /// <summary>
            /// Static, so every SlowHandler instance records into the same list and counters; Run
            /// is locked because commands may run off the test's thread.
            /// </summary>
            public static readonly List<int> Run = new List<int>();
            public static int Running, MostAtOnce;

            protected override void InternalExecute(QueuedCommand command)
            {
                MostAtOnce = Math.Max(MostAtOnce, Interlocked.Increment(ref Running));
                // The pause keeps each command running long enough that a second command running
                // at the same time would raise MostAtOnce to 2.
                Thread.Sleep(50);
                lock (Run)
                    Run.Add(command.Number);
                Interlocked.Decrement(ref Running);
            }
        }

        [Fact]
        public void HandlersOfOneCommandTypeShareOneWorkerThatRunsTheQueueInOrder()
        {
            // The add-in's instance and its remote object each get a handler of their own.
            var first = new SlowHandler();
            var second = new SlowHandler();
            first.Initialize();
            second.Initialize();
            try
            {
                for (var i = 0; i < 4; i++)
                    second.QueueCommand(new QueuedCommand { Number = i });
                // Waits up to 5000 ms for all four commands; if time runs out, the list check
                // below fails on the short list.
                SpinWait.SpinUntil(() => { lock (SlowHandler.Run) return SlowHandler.Run.Count == 4; }, 5000);
            }
            finally
            {
                first.Dispose();
                second.Dispose();
            }

            Assert.Equal(new[] { 0, 1, 2, 3 }, SlowHandler.Run);
            Assert.Equal(1, SlowHandler.MostAtOnce);
        }
    }
}
