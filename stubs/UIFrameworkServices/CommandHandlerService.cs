// Stand-in for Revit's UIFrameworkServices: the service that runs one of the host's commands by
// its name. Like any UI framework it only runs on the host's UI thread. It keeps the names it ran.
namespace UIFrameworkServices
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public static class CommandHandlerService
    {
        /// <summary>
        /// The host's UI thread; the host stand-in sets it when it starts its UI.
        /// </summary>
        public static Thread UiThread { get; set; }

        /// <summary>
        /// The names of the commands run, in order.
        /// </summary>
        public static List<string> InvokedCommands { get; } = new List<string>();

        public static void invokeCommandHandler(string commandName)
        {
            if (Thread.CurrentThread != UiThread)
                throw new InvalidOperationException("The calling thread is not the UI thread.");

            InvokedCommands.Add(commandName);
        }
    }
}
