/*
 * Exercises the Revit add-in end to end in one process. Each test calls Start to run OnStartup
 * against a fresh UIControlledApplication, then resolves services from the static service locator
 * that OnStartup fills. Override layers test recorders over the built container's registrations,
 * and Run invokes an external command with empty command data. Outcomes are read from the
 * recorders, the log file and the Revit application object. The locator, ApplicationFactory and
 * CommandHandlerService.InvokedCommands are static, so Start clears the shared command list first,
 * and the assembly disables parallel test runs.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autofac;
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Communication.Modern;
using Ixletro.Client.BootLoader.Communication.Modern.RemoteObjects;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Commands;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.BootLoader.Revit;
using Ixletro.Client.BootLoader.Revit.Core.Contracts;
using Ixletro.Client.BootLoader.Revit.Core.IoC;
using Ixletro.Client.Core.Contracts.Services;
using Ixletro.Client.Core.IoC;
using Ixletro.Core.Domain;
using UIFrameworkServices;
using Xunit;
using Forms = System.Windows.Forms;

namespace Ixletro.Revit.Tests
{
    /// <summary>
    /// The stand-in under stubs/ plays Revit: each test starts the add-in as Revit does, on the
    /// test thread as Revit's UI thread, and works with the container OnStartup built.
    /// </summary>
    public class RevitAddInTests
    {
        /// <summary>
        /// One Revit application shared by every view the test activates; ribbon panels and journal
        /// comments collect on it.
        /// </summary>
        private readonly Application _revit = new Application();
        private readonly RevitBootLoaderInitializer _addIn = new RevitBootLoaderInitializer();
        private UIControlledApplication _ui;

        private Result Start()
        {
            // Reassigned on each Start, so ActivateView and OnShutdown target the object that
            // OnStartup just received.
            _ui = new UIControlledApplication();
            // Cleared before startup because the list is static and would otherwise still hold
            // commands from earlier tests.
            CommandHandlerService.InvokedCommands.Clear();
            var result = _addIn.OnStartup(_ui);
            // ApplicationFactory keeps Revit's application in a static field: no view is open yet.
            new ApplicationFactory().Initialize(null);
            return result;
        }

        // Mono has no WPF: the first view's set-up stops at the button images (AddinPanelFactory.AddImages).
        private Exception ActivateView() => Record.Exception(() => _ui.ActivateView(new Document(_revit)));

        private static T Resolve<T>() => RapidPadServiceLocator.Instance.Resolve<T>();

        /// <summary>
        /// Puts the test's observers into the container OnStartup built, over its registrations.
        /// </summary>
        private static void Override(Action<ContainerBuilder> register)
        {
            var builder = new ContainerBuilder();
            register(builder);
#pragma warning disable 618
            // Update is marked obsolete in Autofac, hence the suppressed warning 618. It adds the
            // new registrations to the live registry, and Autofac resolves the last registration,
            // so the test's instances replace the add-in's defaults.
            builder.Update(Resolve<ILifetimeScope>().ComponentRegistry);
#pragma warning restore 618
        }

        private static Result Run(IExternalCommand command)
        {
            var message = "";
            // Execute needs a ref message; its value is not checked here.
            return command.Execute(new ExternalCommandData(), ref message, new ElementSet());
        }

        [Fact]
        public void StartUpJoinsTheModulesAndTheFirstViewBuildsTheRapidPadPanel()
        {
            Assert.Equal(Result.Succeeded, Start());
            Assert.IsType<IxletroPluginInstance>(Resolve<IIxletroPluginInstance>());
            Assert.IsType<WcfPluginInstanceServiceFactory>(Resolve<IPluginInstanceServiceFactory>());
            Assert.Equal(CommandType.Revit, Resolve<IPluginSettingsFactory>().Type);

            // The first activation throws from inside the panel set-up; the message naming
            // PresentationCore shows the failure came from the image step and not from an earlier
            // one.
            Assert.Contains("PresentationCore", ActivateView().Message);

            // After the view is activated, ApplicationFactory returns the application of the
            // activated document.
            Assert.Same(_revit, new ApplicationFactory().GetUiApplication().Application);
            var panel = Assert.Single(_revit.RibbonPanels);
            Assert.Equal("RapidPad", panel.Name);
            // Two slots, compared by button text: the commands button alone, then the settings,
            // about and help buttons grouped in one slot.
            Assert.Equal(new[] { "Commands", "Settings About Help" }, panel.Slots.Select(slot => string.Join(" ", slot.Select(item => ((PushButton)item).Data.Text))));
            var buttons = panel.Slots.SelectMany(slot => slot).Select(item => ((PushButton)item).Data).ToList();
            // Each button's assembly path and class name must load the matching command type, in
            // panel order.
            Assert.Equal(new[] { typeof(ShowCommandsWindowCommand), typeof(ShowSettingsWindowCommand), typeof(ShowAboutWindowCommand), typeof(ShowHelpCommand) },
                buttons.Select(button => Assembly.LoadFrom(button.AssemblyName).GetType(button.ClassName)));
            Assert.All(buttons, button => Assert.Equal("http://www.rapidpad-vendor.example/RapidPad/Help", button.ContextualHelp.HelpPath));
            // The images the buttons' pack URIs name.
            var core = typeof(RevitCoreModule).Assembly;
            // The keys are sorted before comparing, so only the set of compiled images matters,
            // not their order in the resource stream.
            using (var images = new ResourceReader(core.GetManifestResourceStream(core.GetName().Name + ".g.resources")))
                Assert.Equal(new[] { "resources/about.png", "resources/commands.png", "resources/help.png", "resources/settings.png" }, images.Cast<DictionaryEntry>().Select(image => (string)image.Key).OrderBy(key => key));

            // Once shut down, activating a view throws nothing and adds no second panel, so the
            // view handler no longer runs the set-up.
            Assert.Equal(Result.Succeeded, _addIn.OnShutdown(_ui));
            Assert.Null(ActivateView());
            Assert.Single(_revit.RibbonPanels);
        }

        [Fact]
        public void StartUpThatFailsAnswersFailedAndIsLogged()
        {
            var mark = Log.Mark();

            // A null application makes OnStartup fail; it must return Failed and not throw.
            Assert.Equal(Result.Failed, _addIn.OnStartup(null));

            // Only log text written after the mark is searched, so entries from earlier tests
            // cannot satisfy the check.
            Assert.Contains("Exception while initializing AutoCAD Plugin.", Log.Since(mark));
        }

        [Fact]
        public void WindowCommandsAskTheAppForTheirWindowsOrTellTheUserItIsNotRunning()
        {
            Start();
            var link = new AppLink();
            // One instance serves all three interfaces, so sync checks, window requests and
            // messages land in one ordered Calls list.
            Override(builder => builder.RegisterInstance(link).As<IClientAppResolver>().As<IClientAppClientProxy>().As<IUserNotificationHelper>());
            var commands = new IExternalCommand[] { new ShowCommandsWindowCommand(), new ShowSettingsWindowCommand(), new ShowAboutWindowCommand() };

            // First pass with InSync false: each command still answers Succeeded but shows the
            // not-running message instead of opening a window.
            Assert.All(commands, command => Assert.Equal(Result.Succeeded, Run(command)));
            link.InSync = true;
            Assert.All(commands, command => Assert.Equal(Result.Succeeded, Run(command)));

            // The commands pass the main window handle that HandleDetector finds, so the expected
            // strings are built from it.
            var handle = new HandleDetector().GetHandle();
            Assert.Equal(new[] { "RapidPad is not running.", "RapidPad is not running.", "RapidPad is not running.", $"Commands {handle}", $"Settings {handle}", $"About {handle}" }, link.Calls);
        }

        [Fact]
        public void WindowCommandThatFailsAnswersFailedAndIsLogged()
        {
            Start();
            // The app counts as linked, but the WCF proxy has no channel.
            Override(builder => builder.RegisterInstance(new AppLink { InSync = true }).As<IClientAppResolver>());
            var mark = Log.Mark();

            Assert.Equal(Result.Failed, Run(new ShowAboutWindowCommand()));

            Assert.Contains("Error occured while trying to show Window.", Log.Since(mark));
            // The proxy's own error text must also reach the log, not just the command's message.
            Assert.Contains("service not ready", Log.Since(mark));
        }

        [Fact]
        public void HelpOpensTheHelpPageAndAFailureAnswersFailed()
        {
            Start();
            var links = new WebLinks();
            Override(builder => builder.RegisterInstance(links).As<IWebLinkHelper>());

            Assert.Equal(Result.Succeeded, Run(new ShowHelpCommand()));
            Assert.Equal(WebLinkTypes.Help, Assert.Single(links.Opened));

            // A unique message lets the log check match this run only, even though the search
            // starts at offset 0.
            links.Fails = new InvalidOperationException(Guid.NewGuid().ToString());
            Assert.Equal(Result.Failed, Run(new ShowHelpCommand()));
            Assert.Contains(links.Fails.Message, Log.Since(0));
        }

        [Fact]
        public void CommandFromTheAppIsInvokedInRevitOnTheUiThread()
        {
            Start();
            // As IxletroPluginInstance.Initialize does on the first view.
            var synchronization = Resolve<ISynchronization>();
            // Both services need Initialize before a command can flow. Both are disposed in
            // finally, so a failed wait leaves no handler hooked for later tests.
            synchronization.Initialize();
            var handler = Resolve<ICommandHandler<RevitCommand>>();
            handler.Initialize();
            try
            {
                // Called as the remote side would call it. The command is handed to the UI thread
                // and not run here, so the test pumps messages below.
                new WcfRevitInstanceRemoteObject().Execute(new RevitCommand { Command = "ID_OPEN" });

                var watch = Stopwatch.StartNew();
                // Pumps Windows Forms messages on this thread, which plays Revit's UI thread,
                // until the command is invoked or 10 seconds pass; after a time-out the assertion
                // below fails.
                while (CommandHandlerService.InvokedCommands.Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(10))
                    Forms.Application.DoEvents();
            }
            finally
            {
                handler.Dispose();
                synchronization.Dispose();
            }

            // Exactly one invocation, carrying the command name unchanged.
            Assert.Equal(new[] { "ID_OPEN" }, CommandHandlerService.InvokedCommands);
        }

        [Fact]
        public async Task CommandThatRevitRefusesIsLoggedWithItsName()
        {
            Start();
            var name = Guid.NewGuid().ToString();

            // Off the UI thread.
            await Task.Run(() => Resolve<IRevitCommandExecutor>().QueueCommand(new RevitCommand { Command = name }));

            // QueueCommand called from a worker thread invokes nothing; the refusal is logged with
            // the command's unique name instead.
            Assert.Empty(CommandHandlerService.InvokedCommands);
            Assert.Contains("Exception inside QueueCommand " + name, Log.Since(0));
        }

        [Fact]
        public void MessagesGoIntoRevitsJournalAndBeforeTheFirstViewAreLogged()
        {
            Start();
            var writer = Resolve<IMessageWriter>();
            var early = Guid.NewGuid().ToString();

            // With no view active yet, the message cannot reach the journal and is logged instead;
            // after ActivateView the same writer adds a journal comment.
            writer.WriteMessage(early);
            ActivateView();
            writer.WriteMessage("Connected to RapidPad...\n");

            Assert.Contains($"Could not write message to journal, '{early}'", Log.Since(0));
            // Only the message written after the view is in the journal; the early one is not.
            Assert.Equal(new[] { "Connected to RapidPad...\n" }, _revit.JournalComments);
        }
    }
}
