using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Ixletro.AutoCAD.Tests
{
    /// <summary>
    /// The boot loaders in the AutoCAD stand-in, linked with the companion app stand-in.
    /// </summary>
    public class AddInTests
    {
        private static readonly Regex Registered = new Regex(@"RegisterInstance port 9091, window ([1-9]\d*), instance (\S+), AutoCAD, Ipc");

        /// <summary>
        /// Start and link; commands from the app in order, the first one cancelling the command in
        /// progress; Terminate at the end of input unlinks. A start that sets up the menus is waited
        /// for until it logs its end.
        /// </summary>
        private static void LinksRunsTheAppsCommandsAndUnlinks(string release, string setUp = null, System.Action<Session, StandIn, StandIn> more = null)
        {
            using (var session = new Session())
            {
                var app = session.StartApp();
                app.WaitFor("RapidPad is running.");
                var acad = session.StartAutoCad(release);
                acad.WaitFor("Connected to RapidPad...\n");
                // Checked non-empty so that a failed match fails here; otherwise the final wait
                // for "UnregisterInstance " plus an empty id would match any instance.
                var instance = Registered.Match(app.Output).Groups[2].Value;
                Assert.NotEmpty(instance);
                if (setUp != null)
                    session.WaitForLog(setUp);

                // Leaves setvar waiting for a variable name, so the first app command, sent with
                // "!" and so with ClearCurrentCommand, has something to cancel. The sleep lets the
                // typed setvar reach the command line before that command arrives.
                acad.Type("setvar");
                Thread.Sleep(1000);
                app.Type("!setvar USERS1 one");
                app.Type("getvar USERS1");
                app.Type("setvar USERS1 two");
                app.Type("getvar USERS1");
                acad.WaitFor("USERS1 = two");
                // *Cancel* must come before the first value, and the second value only counts when
                // it comes after the first.
                AssertInOrder(acad.Output, "*Cancel*", "USERS1 = one", "USERS1 = two");

                more?.Invoke(session, app, acad);
                acad.End();
                Assert.EndsWith("Disconnected from RapidPad...\n", acad.Output);
                app.WaitFor("UnregisterInstance " + instance);
                app.End();
            }
        }

        /// <summary>
        /// Each search starts where the previous part was found, not after it, so a part can match
        /// text overlapping the previous one. For output "ab" with parts "ab" and "b", at goes from
        /// 0 to 1 and both pass.
        /// </summary>
        public static void AssertInOrder(string output, params string[] parts)
        {
            var at = 0;
            foreach (var part in parts)
            {
                at = output.IndexOf(part, at, System.StringComparison.Ordinal);
                Assert.True(at >= 0, $"'{part}' missing or out of order in:\n{output}");
            }
        }

        [Fact]
        public void AddIn2008LinksAndPostsCommandsThroughAcedPostCommand() => LinksRunsTheAppsCommandsAndUnlinks("2008_x64");

        [Fact]
        public void AddIn2011LinksAndPostsCommandsThroughAcedPostCommand() => LinksRunsTheAppsCommandsAndUnlinks("2011");

        [Fact]
        public void AddIn2013LinksSendsCommandsToExecuteOpensTheAppsWindowAndItsHelpPage()
        {
            LinksRunsTheAppsCommandsAndUnlinks("2013", "Updated Help location", (session, app, acad) =>
            {
                acad.Type("rpCommands");
                // The window handle in the app's request must be the one the add-in registered
                // with.
                app.WaitFor("ShowCommandsWindow over window " + Registered.Match(app.Output).Groups[1].Value + "\n");
                acad.Type("rpHelp");
                acad.WaitFor("xdg-open: http://www.rapidpad-vendor.example/RapidPad/AutoCAD\n");
            });
        }

        [Fact]
        public void SecondAutoCadServesOnTheNextPortAndBothRunTheAppsCommands()
        {
            using (var session = new Session())
            {
                var app = session.StartApp();
                app.WaitFor("RapidPad is running.");
                var first = session.StartAutoCad("2011");
                first.WaitFor("Connected to RapidPad...\n");
                var second = session.StartAutoCad("2011");
                second.WaitFor("Connected to RapidPad...\n");
                // Each AutoCAD registers on its own port, and the second one takes the port above
                // the first.
                AssertInOrder(app.Output, "RegisterInstance port 9091, ", "RegisterInstance port 9092, ");

                app.Type("setvar USERS1 both");
                app.Type("getvar USERS1");
                first.WaitFor("USERS1 = both");
                second.WaitFor("USERS1 = both");
                first.End();
                second.End();
                // Both instances must unregister before the app is ended.
                app.WaitFor("UnregisterInstance ", 2);
                app.End();
            }
        }

        [Fact]
        public void LostLinkRefusesWindowsAndIsRegainedWhenTheAppStartsAgain()
        {
            using (var session = new Session())
            {
                var app = session.StartApp();
                var acad = session.StartAutoCad("2017");
                acad.WaitFor("Connected to RapidPad...\n");
                app.End();
                // Waits for the add-in's failed ping to be logged, so that it has noticed the app
                // is gone before a window is asked for.
                session.WaitForLog("RemotePing failed");

                acad.Type("rpAbout");
                acad.WaitFor("[RapidPad] RapidPad is not running.\n");

                var restarted = session.StartApp();
                // A second connect message shows the link came back without restarting AutoCAD.
                acad.WaitFor("Connected to RapidPad...\n", 2);
                acad.Type("rpAbout");
                restarted.WaitFor("ShowAboutWindow over window ");
                acad.End();
                restarted.WaitFor("UnregisterInstance ");
                restarted.End();
                // The first app, already ended, must never have received the About request.
                Assert.DoesNotContain("ShowAboutWindow", app.Output);
            }
        }
    }
}
