using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Customization;
using Ixletro.Client.Core.Configuration;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixletro.AutoCAD.Tests
{
    /// <summary>
    /// The menu customization of the 2013, 2016 and 2017 boot loaders in the AutoCAD stand-in.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// The main customization file under the session's profile; the partial file counts as
        /// registered when this file's PartialCuiFiles lists it.
        /// </summary>
        private static string MainFile(Session session) => Path.Combine(session.Profile, ".config", "AutoCAD", "acad.cuix");

        [Fact]
        public void FirstStartSetsUpTheMenusAndLaterStartsSetOnlyTheHelpFileNames()
        {
            using (var session = new Session())
            {
                var acad = session.StartAutoCad("2017");
                session.WaitForLog("Updated Help location for AutoCAD toolbar.");
                acad.Type("getvar FILEDIA");
                acad.Type("getvar CMDECHO");
                acad.End();
                // The first start runs the whole set-up in this order, and FILEDIA and CMDECHO
                // both read 1 once it is done.
                AddInTests.AssertInOrder(acad.Output, "Setting up RapidPad Partial CUI.", "Command: rpUnRegisterCui", "Command: rpDeleteCui",
                    "Command: rpCreateCui", "Command: rpRegisterCui", "Command: rpSetupHelpFilenames",
                    "Customization file loaded successfully. Customization Group: RapidPad", "FILEDIA = 1", "CMDECHO = 1");

                var state = Path.Combine(session.RapidPadFolder, "CuiState");
                var file = Path.Combine(state, "RapidPad_2017.cuix");
                var cui = new CustomizationSection(file);
                var macros = cui.MenuGroup.MacroGroups.Single().MenuMacros.Select(m => m.macro).ToList();
                // Each macro's command cancels twice with ^C^C before its rp command.
                Assert.Equal(new[] { "Settings ^C^CrpSettings", "About ^C^CrpAbout", "Commands ^C^CrpCommands", "Help ^C^CrpHelp" }, macros.Select(m => m.Name + " " + m.Command));
                // Only images that exist on disk are compared, so a macro whose 16 or 32 pixel PNG
                // is missing fails here.
                Assert.All(macros, m => Assert.Equal(new[] { "RP16_" + m.Name + ".png", "RP32_" + m.Name + ".png" },
                    new[] { m.SmallImage, m.LargeImage }.Where(File.Exists).Select(Path.GetFileName)));
                // Four macros with two sizes each make 8 images.
                Assert.Equal(8, Directory.GetFiles(Path.Combine(state, "Images"), "*.png").Length);
                Assert.Equal(new[] { "Settings", "About", "Commands", "Help" }, cui.MenuGroup.PopMenus.Single().PopMenuItems.Select(i => i.Name));
                var tab = cui.MenuGroup.RibbonRoot.RibbonTabSources.Single();
                Assert.Equal("Add-ins", tab.Name);
                Assert.Equal("ID_RP_PANELSOURCE", tab.Items.OfType<RibbonPanelSourceReference>().Single().PanelId);
                // The main file lists this partial file and nothing else.
                Assert.Equal(new[] { file }, new CustomizationSection(MainFile(session)).PartialCuiFiles);
                // The version file holds, as JSON, the same version that AppVersionFactory gives
                // the test.
                Assert.Equal("{\"Version\":\"" + new AppVersionFactory().Get() + "\"}", File.ReadAllText(Path.Combine(state, "version_2017.json")));

                var later = session.StartAutoCad("2017");
                // The count 2 waits for the help update of the second start.
                session.WaitForLog("Updated Help location for AutoCAD toolbar.", 2);
                later.Type("rpUnRegisterCui");
                later.WaitFor("Customization Group RapidPad unloaded.\n");
                later.Type("rpSetupHelpFilenames");
                // With the group unloaded by hand, setting the help file names cannot find the
                // toolbar and gives up after its attempts.
                session.WaitForLog("Couldn't find RapidPad toolbar using AdWindows.dll. Failed in 4 attempts...");
                later.End();
                // Neither the set-up banner nor any "Command: rp" line may appear, though two rp
                // commands were typed by hand here.
                Assert.DoesNotContain("Setting up", later.Output);
                Assert.DoesNotContain("Command: rp", later.Output);
            }
        }

        [Fact]
        public void EachCuiStepTypedByHandDoesItsOneStep()
        {
            using (var session = new Session())
            {
                var acad = session.StartAutoCad("2016");
                session.WaitForLog("Updated Help location for AutoCAD toolbar.");
                var file = Path.Combine(session.RapidPadFolder, "CuiState", "RapidPad_2016.cuix");
                // Reads the main file afresh on each call, so it reflects the step just taken.
                Func<bool> listed = () => new CustomizationSection(MainFile(session)).PartialCuiFiles.Contains(file);

                acad.Type("rpUnRegisterCui");
                acad.WaitFor("Customization Group RapidPad unloaded.\n");
                Assert.False(listed());
                // A second unregister while the group is already unloaded must stay silent: the
                // output ends up with one "unloaded" and no "is not loaded".
                acad.Type("rpUnRegisterCui");
                acad.Type("rpDeleteCui");
                StandIn.Until(() => !File.Exists(file), "deleted file", acad.Output);
                acad.Type("rpCreateCui");
                StandIn.Until(() => File.Exists(file), "created file", acad.Output);
                acad.Type("rpRegisterCui");
                // The count 2 includes the load done at start-up.
                acad.WaitFor("Customization file loaded successfully. Customization Group: RapidPad\n", 2);
                Assert.True(listed());
                acad.Type("rpSetupHelpFilenames");
                session.WaitForLog("Updated Help location for AutoCAD toolbar.", 2);
                acad.End();
                Assert.Equal(1, Session.Count(acad.Output, "unloaded"));
                Assert.DoesNotContain("is not loaded", acad.Output);
            }
        }

        [Fact]
        public void CommandListHoldsTheMainFilesMacrosOnceEachWithoutTheirLeadingCancels()
        {
            using (var session = new Session())
            {
                // Seeds the main file before AutoCAD starts with one group of four macros. They
                // are a Line with a 16-pixel image, a Circle with lowercase ^c^c, a second Line
                // differing only in case, and a transparent Regen with no cancels.
                var folder = Path.GetDirectoryName(MainFile(session));
                var image = Path.Combine(folder, "line.png");
                Directory.CreateDirectory(folder);
                using (var bitmap = new Bitmap(16, 16))
                    bitmap.Save(image, ImageFormat.Png);
                var main = new CustomizationSection();
                var group = new MacroGroup("ACAD", main.MenuGroup);
                new MenuMacro(group, "Line", "^C^C_line ", "ID_Line").macro.SmallImage = image;
                new MenuMacro(group, "Circle", "^c^c_circle", "ID_Circle");
                new MenuMacro(group, "Line again", "^C^C_LINE", "ID_Line2");
                new MenuMacro(group, "Regen", "'_regen", "ID_Regen");
                main.SaveAs(MainFile(session));
                // The list is written to the shared bin folder rather than the session's, so the
                // test deletes it once read.
                var list = Path.Combine(Session.Bin, "AutoCadCommands.json");

                var acad = session.StartAutoCad("2013");
                session.WaitForLog("Updated Help location for AutoCAD toolbar.");
                acad.Type("rpDevGenerateCommandList");
                acad.End();
                var commands = JObject.Parse(File.ReadAllText(list))["Commands"];
                File.Delete(list);

                // Leading ^C^C of either case and the trailing space are stripped. The second
                // macro's _LINE is dropped as a case-insensitive duplicate of _line, so the first
                // macro's name is kept.
                Assert.Equal(new[] { "Line _line", "Circle _circle", "Regen '_regen" }, commands.Select(c => c["Name"] + " " + c["Command"]));
                // The first entry's image decodes back to the 16-pixel bitmap saved above.
                using (var bitmap = new Bitmap(new MemoryStream(Convert.FromBase64String((string)commands[0]["Base64Image"]))))
                    Assert.Equal(16, bitmap.Width);
                // A macro without an image must still have the field, set to JSON null; a missing
                // field would make this lookup fail.
                Assert.Equal(JTokenType.Null, commands[1]["Base64Image"].Type);
            }
        }
    }
}
