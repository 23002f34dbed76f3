// Stands in for AutoCAD's ApplicationServices, DatabaseServices and EditorInput: the open
// drawing, its editor and the application-wide state the boot loaders read.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public class Application
    {
        protected Application()
        {
        }

        /// <summary>
        /// Null until the host's main window exists.
        /// </summary>
        public static Windows.Window MainWindow { get; internal set; }

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>
        /// True while no command runs or waits for input and no typed input is pending.
        /// </summary>
        public static bool IsQuiescent => CommandLine.IsQuiescent;

        /// <summary>
        /// The value last set (a string), or null for a variable the host does not keep.
        /// </summary>
        public static object GetSystemVariable(string name) => CommandLine.GetVariable(name);
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// The same application under its older namespace.
    /// </summary>
    public sealed class Application : Core.Application
    {
        private Application()
        {
        }
    }

    public class DocumentCollection
    {
        private readonly List<Document> _documents = new List<Document>();

        internal void Add(Document document) => _documents.Add(document);

        public Document GetDocument(Database database) => _documents.Find(d => d.Database == database);
    }

    public class Document
    {
        internal Document(Database database)
        {
            Database = database;
        }

        internal Database Database { get; }

        public Editor Editor { get; } = new Editor();

        /// <summary>
        /// Queues the string as typed input, run once the command line is free; a space or a new
        /// line ends a command or an argument, ESC cancels. Echo shows the commands it starts.
        /// </summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            CommandLine.Type(command, echoCommand);
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Database
    {
        internal Database()
        {
        }
    }

    public static class HostApplicationServices
    {
        /// <summary>
        /// The open drawing's database; null while no drawing is open.
        /// </summary>
        public static Database WorkingDatabase { get; internal set; }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        internal Editor()
        {
        }

        /// <summary>
        /// Writes to the command line (the host's standard output) as given, line breaks included.
        /// </summary>
        public void WriteMessage(string message) => CommandLine.Write(message);
    }
}

namespace Autodesk.AutoCAD.Windows
{
    public class Window
    {
        internal Window(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
