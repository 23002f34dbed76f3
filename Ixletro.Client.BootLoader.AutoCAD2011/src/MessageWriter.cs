using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Ixletro.Client.BootLoader.Core.Contracts;

namespace Ixletro.Client.BootLoader.AutoCAD
{
	/// <summary>
	/// Implements the members of <see cref="IMessageWriter"/> to write messages to currently active document in the host application.
	/// </summary>
	public class MessageWriter : IMessageWriter
	{
		private readonly ISynchronization _synchronization;

		/// <summary>
		/// Initializes a new instance of <see cref="MessageWriter"/>.
		/// </summary>
		/// <param name="synchronization">The <see cref="ISynchronization"/> class to make calls following the <see cref="SynchronizationContext"/>.</param>
		public MessageWriter(ISynchronization synchronization)
		{
			_synchronization = synchronization;
		}

		/// <summary>
		/// Writes the specified message to the currently active document in the host application.
		/// </summary>
		/// <param name="message">The message to write.</param>
		public void WriteMessage(string message)
		{
			// Editor output has to happen on the host's UI thread, so the call is marshalled
			// through the synchronization context.
			_synchronization.Invoke(WriteMessageOnUiThread, message);
		}

		private void WriteMessageOnUiThread(object msg)
		{
			// Non-string input becomes null and is passed to WriteMessage as such.
			var message = msg as string;
			var database = HostApplicationServices.WorkingDatabase;
			// With no working database there is no document to write to, so the message is
			// dropped.
			if (database == null) return;

			// Maps the working database back to its document to reach that document's editor.
			var document = Application.DocumentManager.GetDocument(database);
			var ed = document.Editor;

			ed.WriteMessage(message);
		}
	}
}
