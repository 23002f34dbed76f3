// Stands in for the AutoCAD program (acad.exe): loads one add-in (a boot loader), starts it,
// runs its commands from the command line, and ends it at the end of standard input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal
{
    internal static class Program
    {
        /// <summary>
        /// Usage: mono acad.exe &lt;add-in dll&gt;. Lines on standard input are typed at the command
        /// line; a message box is printed ("[caption] text") and answered with its default button.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono acad.exe <add-in dll>");
                return 2;
            }
            var window = new Form { Text = "AutoCAD - " + Path.GetFileName(args[0]) };
            CommandLine.Start(window);
            ApplicationServices.Core.Application.MainWindow = new Windows.Window(window.Handle);
            var database = new Database();
            ApplicationServices.Core.Application.DocumentManager.Add(new Document(database));
            HostApplicationServices.WorkingDatabase = database;
            Customizations.Start();

            var types = Assembly.LoadFrom(Path.GetFullPath(args[0])).GetTypes();
            foreach (var type in types)
                foreach (var method in type.GetMethods())
                {
                    var command = method.GetCustomAttribute<CommandMethodAttribute>();
                    if (command != null)
                        CommandLine.Add(command.Name, 0, a => method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type), null));
                }
            var applications = types.Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IExtensionApplication)Activator.CreateInstance(t)).ToList();
            applications.ForEach(a => a.Initialize());

            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    CommandLine.Type(line + "\n", false);
                while (!CommandLine.IsQuiescent)
                    Thread.Sleep(50);
                window.BeginInvoke(new MethodInvoker(() =>
                {
                    applications.ForEach(a => a.Terminate());
                    window.Close();
                }));
            }) { IsBackground = true }.Start();

            var dialogs = new System.Windows.Forms.Timer { Interval = 100 };
            dialogs.Tick += (sender, e) => AnswerDialogs(window);
            dialogs.Start();
            System.Windows.Forms.Application.Run(window);
            Environment.Exit(0);
            return 0;
        }

        private static void AnswerDialogs(Form window)
        {
            foreach (var dialog in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != window && f.Modal).ToList())
            {
                // Mono's message box keeps its text in this field.
                var text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog);
                CommandLine.Write($"[{dialog.Text}] {text}\n");
                dialog.Close();
            }
        }
    }
}
