/*
 * Writes text to the command line of the document that owns the working database. The call goes
 * through the injected ISynchronization, whose Invoke receives the private callback and the
 * message.
 */
using Ixletro.Client.BootLoader.Core.Contracts;
using AppServices = Autodesk.AutoCAD.ApplicationServices;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    public class MessageWriter : IMessageWriter
    {
        private readonly ISynchronization _synchronization;

        public MessageWriter(ISynchronization synchronization)
        {
            _synchronization = synchronization;
        }

        public void WriteMessage(string message)
        {
            _synchronization.Invoke(WriteMessageOnUiThread, message);
        }

        private void WriteMessageOnUiThread(object msg)
        {
            var message = msg as string;
            var database = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            // With no working database there is no document to write to, so the message is
            // dropped.
            if (database == null)
            {
                return;
            }
            // Maps the working database back to its document and writes through that document's
            // editor.
            var document = AppServices.Application.DocumentManager.GetDocument(database);
            document.Editor.WriteMessage(message);
        }
    }
}
