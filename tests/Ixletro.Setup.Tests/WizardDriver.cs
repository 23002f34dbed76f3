using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ixletro.Client.Setup.Installer.Bootstrapper;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Progress;
using Microsoft.Win32;

namespace Ixletro.Setup.Tests
{
    /// <summary>
    /// The test program run as its own process (with its own HOME and registry):
    ///   (no arguments)  the companion app the wizard starts: leaves "EXE.started" beside itself;
    ///   /getinstances   the Revit helper, listing one installed, supported Revit;
    ///   drive STEP...   sets registry values (reg=HIVE\KEY[|NAME|VALUE]), starts the wizard through
    ///                   its entry point and plays the user: a step waits for a text to be shown,
    ///                   or does click:CONTROL (a shown button), answer:BUTTON (of the message box) or close.
    ///                   Prints each view, control text and message box as it appears.
    /// </summary>
    public static class WizardDriver
    {
        private static readonly List<string> Seen = new List<string>();
        private static Form _lastMessageBox;

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                File.WriteAllText(Assembly.GetEntryAssembly().Location + ".started", Environment.CurrentDirectory);
                return 0;
            }

            if (args[0] == "/getinstances")
            {
                var output = Path.GetTempFileName();
                File.WriteAllText(output, "{\"Success\":true,\"Items\":[{\"DisplayName\":\"Revit 2015\",\"Supported\":true,\"Installed\":true}]}");
                Console.Write(output);
                return 0;
            }

            return Drive(args.Skip(1).ToList());
        }

        private static int Drive(List<string> steps)
        {
            foreach (var value in steps.Where(step => step.StartsWith("reg=")))
                SetRegistryValue(value.Substring(4).Split('|'));

            Thread ui;
            Form form;
            // The views wait for this lock, so none is shown before the form is watched.
            lock (ViewManager.ViewLock)
            {
                ui = new Thread(() => typeof(frmMain).Assembly.EntryPoint.Invoke(null, null));
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                while ((form = OpenForms().OfType<frmMain>().FirstOrDefault()) == null)
                    Thread.Sleep(1);
                form.ControlAdded += (sender, e) => Watch(e.Control);
            }

            new Thread(WatchMessageBoxes) { IsBackground = true }.Start();

            var position = 0;
            foreach (var step in steps.Where(step => !step.StartsWith("reg=")))
            {
                if (step.StartsWith("click:"))
                    form.Invoke(new MethodInvoker(() => Click((Button) form.Controls.Find(step.Substring(6), true).Single())));
                else if (step.StartsWith("answer:"))
                    _lastMessageBox.Invoke(new MethodInvoker(_lastMessageBox.Controls.OfType<Button>().Single(b => b.Text == step.Substring(7)).PerformClick));
                else if (step == "close")
                    form.Invoke(new MethodInvoker(form.Close));
                else
                    position = WaitFor(step, position);
            }

            ui.Join();
            return 0;
        }

        /// <summary>
        /// The user can click a button only while it is shown.
        /// </summary>
        private static void Click(Button button)
        {
            if (!button.Visible)
            {
                Print("hidden: " + button.Name);
                Environment.Exit(3);
            }

            button.PerformClick();
        }

        private static void SetRegistryValue(string[] parts)
        {
            var hive = parts[0].StartsWith(@"HKCU\") ? Registry.CurrentUser : Registry.LocalMachine;
            using (var key = hive.CreateSubKey(parts[0].Substring(5)))
            {
                if (parts.Length < 3)
                    return;
                if (parts[2].StartsWith("dword:"))
                    key.SetValue(parts[1], int.Parse(parts[2].Substring(6)), RegistryValueKind.DWord);
                else if (parts[2].StartsWith("multi:"))
                    key.SetValue(parts[1], parts[2].Substring(6).Split(';'), RegistryValueKind.MultiString);
                else
                    key.SetValue(parts[1], parts[2]);
            }
        }

        /// <summary>
        /// Runs on the UI thread as a view is swapped in: prints its texts now and as they change.
        /// </summary>
        private static void Watch(Control view)
        {
            Print("view " + view.GetType().Name);
            foreach (var control in Descendants(view).Where(c => c is Label || c is ButtonBase))
            {
                var shown = control;
                if (shown.Text.Length > 0)
                    PrintText(shown);
                shown.TextChanged += (sender, e) => PrintText(shown);
            }
        }

        private static void PrintText(Control control)
        {
            Print(control.Name + (control.Visible ? ": " : " (hidden): ") + control.Text);
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private static void WatchMessageBoxes()
        {
            while (true)
            {
                foreach (var box in OpenForms().Where(f => f.GetType().Name == "MessageBoxForm" && f != _lastMessageBox))
                {
                    _lastMessageBox = box;
                    // Mono's message box keeps its text in a field of its own.
                    Print("msgbox: " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                }

                Thread.Sleep(20);
            }
        }

        private static List<Form> OpenForms()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().ToList();
            }
            catch (InvalidOperationException)
            {
                return new List<Form>();
            }
        }

        private static int WaitFor(string text, int position)
        {
            for (var waited = 0; waited < 60000; waited += 20)
            {
                lock (Seen)
                {
                    var index = Seen.FindIndex(position, line => line.Contains(text));
                    if (index >= 0)
                        return index + 1;
                }

                Thread.Sleep(20);
            }

            Print("timed out waiting for: " + text);
            Environment.Exit(2);
            return -1;
        }

        private static void Print(string line)
        {
            lock (Seen)
            {
                Seen.Add(line);
                Console.WriteLine(line);
            }
        }
    }
}
