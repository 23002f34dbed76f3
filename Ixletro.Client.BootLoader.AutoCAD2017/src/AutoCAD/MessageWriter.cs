using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.ErrorHandling;

namespace Ixletro.Client.BootLoader.AutoCAD
{

    /// <summary>
    /// Class MessageWriter
    /// </summary>
    public class MessageWriter : IMessageWriter
    {
        private readonly ISynchronization _synchronization;
        private readonly IErrorHandler _errorHandler;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="synchronization">The synchronization object to be used while invoking code against AutoCAD</param>
        /// <param name="errorHandler">The error handler to be used while handling any exceptions</param>
        public MessageWriter(ISynchronization synchronization, IErrorHandler errorHandler)
        {
            _synchronization = synchronization;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Writes a message to the command line
        /// </summary>
        /// <param name="message">The message that should be written to the command line</param>
        public void WriteMessage(string message)
        {
            _errorHandler.Execute("IMessageWriter.WriteMessage", () =>
            {
                // Writing to the editor has to happen on the host's UI thread, so the call is
                // marshalled there.
                _synchronization.Invoke(WriteMessageOnUiThread, message);
            });
        }

        /// <summary>
        /// Writes a message to the command line on the UI thread
        /// </summary>
        /// <param name="msg">The message that should be written to the command line</param>
        private void WriteMessageOnUiThread(object msg)
        {
            _errorHandler.Execute("IMessageWriter.WriteMessageOnUiThread", () =>
            {
                // A non-string argument becomes null here and is still passed to WriteMessage.
                string message = msg as string;

                Database db = HostApplicationServices.WorkingDatabase;
                // With no open drawing there is no editor to write to, so the message is dropped.
                if (db == null) return;

                Editor ed = Application.DocumentManager.GetDocument(db).Editor;
                ed.WriteMessage(message);
            });
        }
    }
}
