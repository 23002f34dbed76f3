// Stands in for AutoCAD's command line: typed input from standard input, SendStringToExecute and
// acedPostCommand is queued and run on the UI thread, one command at a time.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Internal
{
    /// <summary>
    /// A space or a new line ends a command name or an argument (double quotes keep spaces in
    /// one), ESC cancels the running command. A command name may carry the "_" and "." prefixes.
    /// CMDNAMES names the command while it runs or waits for its arguments.
    /// </summary>
    internal static class CommandLine
    {
        private struct Key
        {
            public char Char;
            public bool Echo;
        }

        private class Command
        {
            public string Name;
            public int Arguments;
            public Action<IList<string>> Run;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int PostHandler(string text);

        [DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl)]
        private static extern void acad_set_post_handler(PostHandler handler);

        private static readonly object Sync = new object();
        private static readonly Queue<Key> Input = new Queue<Key>();
        private static readonly Dictionary<string, object> Variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            ["CMDNAMES"] = "", ["CMDECHO"] = "1", ["FILEDIA"] = "1"
        };
        private static readonly Dictionary<string, Command> Commands = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);
        private static readonly StringBuilder Word = new StringBuilder();
        // Kept referenced while the native library holds it.
        private static readonly PostHandler Posted = text => text == "CANCELCMD" ? Type("\u001b", true) : Type(text, true);
        private static Control _ui;
        private static bool _quoted;
        private static volatile bool _running;
        private static volatile Command _current;
        private static List<string> _arguments;

        /// <summary>
        /// Runs input on the thread of the given control, and takes posted strings from now on.
        /// </summary>
        internal static void Start(Control ui)
        {
            _ui = ui;
            Add("SETVAR", 2, a => SetVariable(a[0].ToUpperInvariant(), a[1]));
            Add("GETVAR", 1, a => Write($"{a[0].ToUpperInvariant()} = {GetVariable(a[0])}\n"));
            acad_set_post_handler(Posted);
        }

        internal static void Add(string name, int arguments, Action<IList<string>> run)
        {
            Commands[name] = new Command { Name = name.ToUpperInvariant(), Arguments = arguments, Run = run };
        }

        internal static object GetVariable(string name)
        {
            lock (Sync)
                return Variables.TryGetValue(name, out var value) ? value : null;
        }

        internal static void SetVariable(string name, object value)
        {
            lock (Sync)
                Variables[name] = value;
        }

        internal static bool IsQuiescent
        {
            get
            {
                lock (Sync)
                    return Input.Count == 0 && !_running && _current == null;
            }
        }

        internal static void Write(string message)
        {
            lock (Console.Out)
            {
                Console.Write(message);
                Console.Out.Flush();
            }
        }

        internal static int Type(string text, bool echo)
        {
            lock (Sync)
                foreach (var c in text)
                    Input.Enqueue(new Key { Char = c, Echo = echo });
            _ui.BeginInvoke(new MethodInvoker(Run));
            return 1;
        }

        private static void Run()
        {
            // A dialog's message loop inside a running command may call in: the outer run goes on
            // with the input once the command returns.
            if (_running)
                return;
            _running = true;
            try
            {
                while (true)
                {
                    Key key;
                    lock (Sync)
                    {
                        if (Input.Count == 0)
                            return;
                        key = Input.Dequeue();
                    }
                    Press(key);
                }
            }
            finally
            {
                _running = false;
            }
        }

        private static void Press(Key key)
        {
            if (key.Char == '\u001b')
            {
                Word.Clear();
                _quoted = false;
                if (_current != null)
                    End("*Cancel*\n");
            }
            else if (key.Char == '"')
                _quoted = !_quoted;
            else if (!_quoted && (key.Char == ' ' || key.Char == '\n' || key.Char == '\r'))
            {
                var word = Word.ToString();
                Word.Clear();
                if (word.Length > 0)
                    Enter(word, key.Echo);
            }
            else
                Word.Append(key.Char);
        }

        private static void Enter(string word, bool echo)
        {
            if (_current != null)
            {
                _arguments.Add(word);
                if (_arguments.Count == _current.Arguments)
                    Finish();
                return;
            }
            if (!Commands.TryGetValue(word.TrimStart('_', '.'), out var command))
            {
                Write($"Unknown command \"{word}\".\n");
                return;
            }
            if (echo)
                Write($"Command: {word}\n");
            _arguments = new List<string>();
            _current = command;
            SetVariable("CMDNAMES", command.Name);
            if (command.Arguments == 0)
                Finish();
        }

        private static void Finish()
        {
            var command = _current;
            try
            {
                command.Run(_arguments);
                End("");
            }
            catch (Exception ex)
            {
                End($"{command.Name} failed: {(ex as TargetInvocationException)?.InnerException?.Message ?? ex.Message}\n");
            }
        }

        private static void End(string message)
        {
            _current = null;
            SetVariable("CMDNAMES", "");
            Write(message);
        }
    }
}
