/*
 * Drives the RevitBootLoaderInitializer add-in from the console. It calls OnStartup, activates a
 * view on a new document and lists the push buttons in the ribbon panels. It then runs the button
 * named on each line of standard input until input ends, and finally prints the journal comments
 * and calls OnShutdown. A WinForms timer closes modal dialogs as they appear, so commands that
 * show message boxes do not block the loop.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Reflection;
using Ixletro.Client.BootLoader.Revit;
using Forms = System.Windows.Forms;

namespace RevitHost
{
    /// <summary>
    /// Does Revit's part for the RapidPad add-in on the Revit API stand-in: starts it, opens a
    /// view, shows its ribbon panel, runs the buttons named on standard input and shuts it down.
    /// A message box is printed ("[caption] text") and answered at once.
    /// </summary>
    class Program
    {
        [STAThread]
        static void Main()
        {
            var revit = new Application();
            var ui = new UIControlledApplication();
            var addIn = new RevitBootLoaderInitializer();
            Console.WriteLine($"OnStartup: {addIn.OnStartup(ui)}");

            try
            {
                // A failure here prints only the first line of its message, and the run goes on to
                // list and run buttons.
                ui.ActivateView(new Document(revit));
            }
            catch (Exception e)
            {
                Console.WriteLine($"View set-up stopped: {e.Message.Split('\n')[0]}");
            }

            // Collected once, so every input line is matched against the same list.
            var buttons = revit.RibbonPanels.SelectMany(panel => panel.Slots.SelectMany(slot => slot)).Cast<PushButton>().Select(button => button.Data).ToList();
            foreach (var panel in revit.RibbonPanels)
                Console.WriteLine($"Panel {panel.Name}: {string.Join(", ", panel.Slots.SelectMany(slot => slot).Cast<PushButton>().Select(button => $"{button.Data.Text} ({button.Data.ClassName})"))}");

            // Ticks also fire while a modal dialog runs its own message loop, which is what lets a
            // blocking dialog be closed.
            var dialogs = new Forms.Timer { Interval = 100 };
            dialogs.Tick += (sender, e) => AnswerDialogs();
            dialogs.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Matching is exact and case-sensitive against the trimmed input.
                var data = buttons.FirstOrDefault(button => button.Text == line.Trim());
                // An unknown name, or an empty line, prints the available button texts instead.
                if (data == null)
                {
                    Console.WriteLine($"Buttons: {string.Join(", ", buttons.Select(button => button.Text))}");
                    continue;
                }
                // A new command object is created for each run.
                var command = (IExternalCommand)Assembly.LoadFrom(data.AssemblyName).CreateInstance(data.ClassName);
                var message = "";
                Console.WriteLine($"{data.Text}: {command.Execute(new ExternalCommandData(), ref message, new ElementSet())}");
            }

            foreach (var comment in revit.JournalComments)
                Console.WriteLine($"Journal: {comment}");
            Console.WriteLine($"OnShutdown: {addIn.OnShutdown(ui)}");
        }

        private static void AnswerDialogs()
        {
            // The modal forms are copied first, because Close changes OpenForms while it is being
            // enumerated.
            foreach (var dialog in Forms.Application.OpenForms.Cast<Forms.Form>().Where(f => f.Modal).ToList())
            {
                // Mono's message box keeps its text in this field.
                var text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog);
                // When the field is absent, text is null and only the caption appears.
                Console.WriteLine($"[{dialog.Text}] {text}");
                dialog.Close();
            }
        }
    }
}
