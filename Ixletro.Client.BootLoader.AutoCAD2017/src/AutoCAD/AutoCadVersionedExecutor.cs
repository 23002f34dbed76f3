using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.ErrorHandling;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    /// <summary>
    /// This class is used for executing commands against AutoCAD
    /// </summary>
    public class AutoCadVersionedExecutor : IAutoCadExecutor
    {
        private readonly ISynchronization _synchronization;
        private readonly IErrorHandler _errorHandler;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="synchronization">The synchronization object to be used while invoking code against AutoCAD</param>
        /// <param name="errorHandler">The error handler to be used while handling any exceptions</param>
        public AutoCadVersionedExecutor(ISynchronization synchronization, IErrorHandler errorHandler)
        {
            _synchronization = synchronization;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Executes a command in the editor
        /// </summary>
        /// <param name="command">The command to execute against AutoCAD</param>
        /// <param name="echo">Whether or not the command should be echoed to the command line</param>
        public void Execute(string command, bool echo = true)
        {
            // Exceptions go to the error handler rather than to the caller, so a failed send is
            // never reported back.
            _errorHandler.Execute("IAutoCadExecutor.Execute", () =>
            {
                ExecuteInternal(command, echo);
            });
        }

        /// <summary>
        /// Cancels the current command in the editor
        /// </summary>
        public void CancelCurrentCommand()
        {
            _errorHandler.Execute("IAutoCadExecutor.CancelCurrentCommand", () =>
            {
                //Sending escape twice to make sure that any subSpaces are also cancelled
                ExecuteInternal(string.Format("{0}{0}", '\u001B'));
            });
        }

        /// <summary>
        /// Checks whether or not there is a command in progress in AutoCAD
        /// </summary>
        /// <returns>A boolean value indicating whether or not a command is in progress</returns>
        public bool IsCommandInProgress()
        {
            bool inProgress = false;
            // If reading the variable throws, inProgress keeps its initial false.
            _errorHandler.Execute("IAutoCadExecutor.Execute", () =>
            {
                string commandNames = Application.GetSystemVariable("CMDNAMES") as string;
                // CMDNAMES lists the active command names; an empty or null value means no command
                // is running.
                inProgress = !string.IsNullOrEmpty(commandNames);
            });
            return inProgress;
        }

        /// <summary>
        /// Executes a command in AutoCAD using the SendStringToExecute method
        /// </summary>
        /// <param name="command">The command to execute</param>
        /// <param name="echo">Whether or not it should be echoed to the command line, default is true</param>
        private void ExecuteInternal(string command, bool echo = true)
        {
            // SendStringToExecute has to run on the host's UI thread, so the call is handed to the
            // synchronization object together with its arguments.
            _synchronization.Invoke(ExecuteInternalOnUiThread, new ExecutionContext(command, echo));
        }

        private void ExecuteInternalOnUiThread(object state)
        {
            _errorHandler.Execute("IAutoCadExecutor.ExecuteInternalOnUiThread", () =>
            {
                ExecutionContext context = state as ExecutionContext;
                // Anything other than an ExecutionContext is ignored without error.
                if (context == null) return;
                Document document = GetWorkingDocument();
                // With no open drawing there is no document to send to, so the command is silently
                // dropped.
                if (document == null) return;
                // The three flags are activate = false, wrapUpInactiveDoc = false, and echo taken
                // from the caller.
                document.SendStringToExecute(context.Command, false, false, context.Echo);
            });
        }

        /// <summary>
        /// Gets a working document
        /// </summary>
        /// <returns>The Document if there is an open drawing, null otherwise</returns>
        private Document GetWorkingDocument()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            if (db == null) return null;
            // The document is looked up from the working database, so commands go to the drawing
            // that is currently active.
            return Application.DocumentManager.GetDocument(db);
        }

        /// <summary>
        /// Bundles the command and the echo flag into the single object argument that the UI-thread
        /// callback accepts.
        /// </summary>
        private class ExecutionContext
        {
            public string Command { get; set; }
            public bool Echo { get; set; }

            public ExecutionContext(string command, bool echo)
            {
                Command = command;
                Echo = echo;
            }
        }
    }
}
