/*
 * Builds, saves, loads, unloads and deletes a partial CUIX customization that adds a RapidPad pop
 * menu and an Add-ins ribbon panel to AutoCAD, and points the panel's buttons at a local help
 * page. Every file operation goes through GetCuiFilename, so creating, registering, unregistering
 * and deleting all act on one versioned file under the configuration state path. RegisterCui loads
 * whatever CreateCui last saved there. Work that needs AutoCAD at its prompt is not run inline:
 * WaitForCommandPromptAndExecute queues a command name on a background task that waits until
 * AutoCAD is idle. All public methods but SetupCui run their work inside the error handler, each
 * under its own label; SetupCui logs and rethrows instead.
 */
using System;
using System.Collections.Specialized;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.ErrorHandling;
using Ixletro.Client.BootLoader.Core.Extensions;
using Ixletro.Client.BootLoader.Core.Properties;
using Ixletro.Client.Logging;
using AutoCadApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using RibbonCommandButton = Autodesk.AutoCAD.Customization.RibbonCommandButton;
using RibbonItem = Autodesk.Windows.RibbonItem;
using RibbonPanel = Autodesk.Windows.RibbonPanel;
using RibbonRowPanel = Autodesk.AutoCAD.Customization.RibbonRowPanel;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    public class ConfigurationHandler : IConfigurationHandler
    {
        #region Constants

        /// <summary>
        /// Element ID given to the Add-ins tab when CreateCui has to create it; SetupHelpFilenames
        /// finds the loaded tab by this same value with an "ACAD." prefix, so the two uses must
        /// stay in step.
        /// </summary>
        public const string AddInTabElementId = "RBN_00012112";

        /// <summary>
        /// Alias CreateCui looks for among existing ribbon tab sources; a tab it creates gets this
        /// as both Id and alias.
        /// </summary>
        public const string AddInTabId = "ID_ADDINSTAB";

        /// <summary>
        /// Id and element ID of the row panel that holds the large Commands button.
        /// </summary>
        public const string RapidPadPanel1Id = "ID_RP_PANEL1";

        /// <summary>
        /// Id and element ID of the row panel that holds the Settings, About and Help rows.
        /// </summary>
        public const string RapidPadPanel2Id = "ID_RP_PANEL2";

        /// <summary>
        /// Id and element ID of the panel source; SetupHelpFilenames compares each loaded panel's
        /// Source.Id with it to find the RapidPad panel.
        /// </summary>
        public const string RapidPadPanelSourceId = "ID_RP_PANELSOURCE";

        /// <summary>
        /// Menu group name of the saved CUIX, also used for the macro group, pop menu and panel
        /// captions; UnRegisterCui passes this name, not the file path, to cuiunload.
        /// </summary>
        public const string MenuName = "RapidPad";

        #endregion Constants

        #region Members

        private readonly IConfigurationStateHelper _configurationStateHelper;

        private readonly ILogger _logger;

        private readonly IAutoCadExecutor _autoCadExecutor;

        private readonly IErrorHandler _errorHandler;

        private readonly IMessageWriter _messageWriter;

        private readonly IAutoCadVersionInfo _autoCadVersionInfo;

        /// <summary>
        /// Static, so it counts failed help searches across every instance; it caps how often
        /// SetupHelpFilenames re-queues itself.
        /// </summary>
        private static int HelpFilenameSetupRetries;

        #endregion Members

        #region Constructor And Destructor
        public ConfigurationHandler(IConfigurationStateHelper configurationStateHelper, ILogger<ConfigurationHandler> logger, IAutoCadExecutor autoCadExecutor, IErrorHandler errorHandler, IMessageWriter messageWriter, IAutoCadVersionInfo autoCadVersionInfo)
        {
            _configurationStateHelper = configurationStateHelper;
            _logger = logger;
            _autoCadExecutor = autoCadExecutor;
            _errorHandler = errorHandler;
            _messageWriter = messageWriter;
            _autoCadVersionInfo = autoCadVersionInfo;
        }

        #endregion Constructor And Destructor

        #region Methods

        #region IConfigurationHandler Members

        public void SetupCui()
        {
            try
            {
                _logger.Info("inside IConfigurationHandler.SetupCui");
                _messageWriter.WriteMessage("Setting up RapidPad Partial CUI.");
                // Only queues rpSetupCui and returns; the catch sees errors raised while starting
                // the task, not errors from the command, which runs later on the background task.
                WaitForCommandPromptAndExecute("rpSetupCui");
            }
            catch (Exception ex)
            {
                _logger.Error("exception inside IConfigurationHandler.SetupCui", ex);
                throw;
            }

        }

        public void SetupHelpFilenames(bool deferWhenCommandPromptReady = true)
        {
            _errorHandler.Execute("IConfigurationHandler.SetupHelpFilenames", () =>
            {
                // With the default true the method only queues rpSetupHelpFilenames for when
                // AutoCAD is idle; passing false runs the ribbon search right away.
                if (deferWhenCommandPromptReady)
                {
                    WaitForCommandPromptAndExecute("rpSetupHelpFilenames");
                    return;
                }

                bool found = false;

                // Walks the live ribbon (tab, panel, row panel, command button) rather than the
                // CUIX data, so it can only match buttons once the ribbon holds the RapidPad
                // panel.
                RibbonControl ribbonControl = RibbonServices.RibbonPaletteSet.RibbonControl;

                // find the RapidPad ribbon tab
                foreach (RibbonTab ribbonTab in ribbonControl.Tabs)
                {
                    // Loaded tabs carry the CUI element ID with an "ACAD." prefix, so this
                    // compares against "ACAD." followed by AddInTabElementId.
                    if (ribbonTab.Id != "ACAD.{0}".FormatWith(AddInTabElementId))
                        continue;

                    // find the RapidPad panel
                    foreach (RibbonPanel ribbonPanel in ribbonTab.Panels)
                    {
                        if (ribbonPanel.Source.Id != RapidPadPanelSourceId)
                            continue;

                        foreach (RibbonItem ribbonItem in ribbonPanel.Source.Items)
                        {
                            // Only items inside row panels are searched; anything placed directly
                            // in the panel source is skipped.
                            if (!(ribbonItem is Autodesk.Windows.RibbonRowPanel))
                                continue;

                            var ribbonRowPanel = ribbonItem as Autodesk.Windows.RibbonRowPanel;

                            foreach (RibbonItem subRibbonItem in ribbonRowPanel.Items)
                            {
                                // Only AutoCAD command buttons get a help source; other items in a
                                // row panel are left alone.
                                if (!(subRibbonItem is Autodesk.AutoCAD.Ribbon.RibbonCommandButton))
                                    continue;

                                // we found a button belonging to the RapidPad panel, now set the help filenames
                                var button = subRibbonItem as Autodesk.AutoCAD.Ribbon.RibbonCommandButton;

                                string location = Assembly.GetExecutingAssembly().Location;

                                // Path.Combine keeps the ".\" segment, giving <assembly
                                // folder>\.\Help\AutoCAD.Index.html; every matched button gets
                                // this same page.
                                string helpPath = Path.Combine(Path.GetDirectoryName(location), @".\Help\AutoCAD.Index.html");

                                button.HelpSource = new Uri(helpPath, UriKind.RelativeOrAbsolute);

                                found = true;
                            }
                        }
                    }
                }

                // Retry trace: with the counter at 0, 1 and 2 a miss re-queues the search and
                // increments it, so after the fourth miss it reads 3 and the method logs and
                // stops, matching the "4 attempts" message.
                if (!found)
                {
                    if (HelpFilenameSetupRetries == 3)
                    {
                        _logger.Error("Couldn't find RapidPad toolbar using AdWindows.dll. Failed in 4 attempts...");
                        return;
                    }

                    // The retry goes through the same wait-for-idle path, so the next search runs
                    // only after AutoCAD is quiescent again.
                    WaitForCommandPromptAndExecute("rpSetupHelpFilenames");
                    HelpFilenameSetupRetries++;
                }
                else
                {
                    // Reached when at least one button was updated, even if others in the panel
                    // were not command buttons.
                    _logger.Info("Updated Help location for AutoCAD toolbar.");
                }
            });
        }

        /// <summary>
        /// Starts a background task and returns at once; nothing waits on or observes the task, so
        /// callers cannot tell when the command runs or whether it failed.
        /// </summary>
        private void WaitForCommandPromptAndExecute(string command)
        {
            // fire & forget this task
            Task.Factory.StartNew(() =>
            {
                // Polls every 500 ms, with no upper limit, until a working database exists and
                // AutoCAD reports itself quiescent.
                while (!IsDocumentReadyForInput())
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(500));
                }

                // The trailing space ends the command name the way Enter does at the AutoCAD
                // prompt.
                _autoCadExecutor.Execute(command + " ", false);
            });
        }

        private bool IsDocumentReadyForInput()
        {
            bool ready = false;

            // If the error handler returns after the check throws, ready keeps its false default
            // and the polling loop simply tries again.
            _errorHandler.Execute("IConfigurationHandler.IsDocumentReadyForInput", () =>
            {
                Database db = HostApplicationServices.WorkingDatabase;
                ready = (db != null) && AutoCadApplication.IsQuiescent;
            });

            return ready;
        }

        public void UnRegisterCui()
        {
            _errorHandler.Execute("IConfigurationHandler.UnRegisterCui", () =>
            {
                _logger.Info("inside IConfigurationHandler.UnRegisterCui");

                // The file name is only used to look the partial CUI up; the unload itself goes by
                // menu group name.
                string filename = GetCuiFilename();

                // MENUNAME holds the main customization file's path and name without extension;
                // appending .cuix gives the file opened below.
                string menuName = AutoCadApplication.GetSystemVariable("MENUNAME")?.ToString() + ".cuix";

                var customizationSection = new CustomizationSection(menuName);
                PartialCuiFileCollection partialCuiFiles = customizationSection.PartialCuiFiles;

                // Unloads only when the main customization lists our file among its partial CUIs,
                // so calling this while nothing is loaded does nothing.
                if (partialCuiFiles.Contains(filename))
                {
                    ExecuteCuiCommand(false, MenuName);
                }
            });
        }

        public void DeleteCui()
        {
            _errorHandler.Execute("IConfigurationHandler.DeleteCui", () =>
            {
                string filename = GetCuiFilename();

                _logger.Info($"checking for CUI file '{filename}'");
                // A missing file is not an error; the delete is just skipped.
                if (File.Exists(filename))
                {
                    _logger.Info($"deleting CUI file '{filename}'");
                    File.Delete(filename);
                }
            });
        }

        /// <summary>
        /// see: http://adndevblog.typepad.com/autocad/2008/09/creating-a-partial-cui-file-on-the-fly.html
        /// </summary>
        public void CreateCui()
        {
            _errorHandler.Execute("IConfigurationHandler.CreateCui", () =>
            {
                _logger.Info("inside IConfigurationHandler.CreateCui");
                // Images are written first because the macros below store paths to these PNG
                // files, not the pictures themselves.
                WriteImages();

                // set your application’s menu group name
                var cuixFile = new CustomizationSection();
                // This group name is what UnRegisterCui later hands to cuiunload.
                cuixFile.MenuGroupName = MenuName;

                // create the Macro group
                var macroGroup = new MacroGroup(MenuName, cuixFile.MenuGroup);
                string imagesPath = GetImagesPath();

                // create Menu Macro entries
                var settingsMacro =
                    new MenuMacro(macroGroup, "Settings", string.Format("^C^C{0}", "rpSettings"), "ID_RP_SETTINGS");
                // ^C^C cancels any running command before the RapidPad command starts; the element
                // ID set here is what a ribbon button's MacroID refers to.
                settingsMacro.ElementID = "ID_RP_SETTINGS";
                settingsMacro.macro.SmallImage = Path.Combine(imagesPath, "RP16_Settings.png");
                settingsMacro.macro.LargeImage = Path.Combine(imagesPath, "RP32_Settings.png");

                var aboutMacro =
                    new MenuMacro(macroGroup, "About", string.Format("^C^C{0}", "rpAbout"), "ID_RP_ABOUT");
                aboutMacro.ElementID = "ID_RP_ABOUT";
                aboutMacro.macro.SmallImage = Path.Combine(imagesPath, "RP16_About.png");
                aboutMacro.macro.LargeImage = Path.Combine(imagesPath, "RP32_About.png");

                var commandsMacro =
                    new MenuMacro(macroGroup, "Commands", string.Format("^C^C{0}", "rpCommands"), "ID_RP_COMMANDS");
                commandsMacro.ElementID = "ID_RP_COMMANDS";
                commandsMacro.macro.SmallImage = Path.Combine(imagesPath, "RP16_Commands.png");
                commandsMacro.macro.LargeImage = Path.Combine(imagesPath, "RP32_Commands.png");

                var helpMacro =
                    new MenuMacro(macroGroup, "Help", string.Format("^C^C{0}", "rpHelp"), "ID_RP_HELP");
                helpMacro.ElementID = "ID_RP_HELP";
                helpMacro.macro.SmallImage = Path.Combine(imagesPath, "RP16_Help.png");
                helpMacro.macro.LargeImage = Path.Combine(imagesPath, "RP32_Help.png");

                // create a Pop Menu 
                var aliases = new StringCollection();
                aliases.Add("POP15"); // Dynamic Add-ins menu

                var popMenu = new PopMenu(MenuName, aliases, "ID_RP_POPMENU", cuixFile.MenuGroup);
                var popSettings = new PopMenuItem(settingsMacro, "Settings", popMenu);
                var popAbout = new PopMenuItem(aboutMacro, "About", popMenu);
                var popCommands = new PopMenuItem(commandsMacro, "Commands", popMenu);
                var popHelp = new PopMenuItem(helpMacro, "Help", popMenu);

                // Everything from here down is built under the ribbon root of the new menu group.
                RibbonRoot root = cuixFile.MenuGroup.RibbonRoot;

                // Create Panel Source for our RibbonTab:
                var panelSource = new RibbonPanelSource(root);
                // Id is what SetupHelpFilenames matches on the loaded panel; ElementID is what the
                // tab's panel reference below points at.
                panelSource.Id = RapidPadPanelSourceId;
                panelSource.ElementID = RapidPadPanelSourceId;
                panelSource.Text = MenuName;
                panelSource.Name = MenuName;
                root.RibbonPanelSources.Add(panelSource);

                // Add our panel to `Add-Ins' default tab
                RibbonTabSource tab = null;
                // Looks for an existing tab source carrying the Add-ins alias; if several match,
                // the last one found is used.
                foreach (RibbonTabSource tabSource in root.RibbonTabSources)
                {
                    foreach (string alias in tabSource.Aliases)
                        if (alias.Equals(AddInTabId))
                            tab = tabSource;
                }

                // A tab is created only when none matched, and it gets AddInTabElementId as the
                // element ID that SetupHelpFilenames searches for.
                if (tab == null)
                {
                    tab = new RibbonTabSource(root);
                    tab.Id = AddInTabId;
                    tab.Aliases.Add(AddInTabId);
                    tab.ElementID = AddInTabElementId;
                    tab.Name = "Add-ins";
                    tab.Text = "Add-ins";
                    root.RibbonTabSources.Add(tab);
                }
                // create our panel reference
                var panelRef = new RibbonPanelSourceReference(tab);
                // The tab shows the panel only through this reference, which names the panel
                // source by element ID.
                panelRef.PanelId = panelSource.ElementID;
                tab.Items.Add(panelRef);

                // create a ribbon row
                var row = new RibbonRow(panelSource);
                // Layout: one top row holds two row panels; the first contains a row with the
                // large Commands button, the second stacks Settings, About and Help rows with
                // small buttons.
                row.Id = "ID_RP_ROW";
                row.ElementID = "ID_RP_ROW";
                panelSource.Items.Add(row);

                // create a ribbon row panel
                var panel1 = new RibbonRowPanel(row);
                panel1.Id = RapidPadPanel1Id;
                panel1.ElementID = RapidPadPanel1Id;
                row.Items.Add(panel1);

                // create a ribbon row
                var commandsRow = new RibbonRow(panel1);
                commandsRow.Id = "ID_RP_ROW_COMMANDS";
                commandsRow.ElementID = "ID_RP_ROW_COMMANDS";
                panel1.Items.Add(commandsRow);

                // create a ribbon button, give it a style, tooltip, etc
                var commandsButton = new RibbonCommandButton(commandsRow);
                commandsButton.Text = "Commands";
                // MacroID ties the button to its macro through the macro's ElementID, so changing
                // a macro's ElementID also changes which button runs it.
                commandsButton.MacroID = commandsMacro.ElementID;
                commandsButton.ButtonStyle = RibbonButtonStyle.LargeWithText;
                commandsButton.KeyTip = "Commands";
                commandsButton.TooltipTitle = "RapidPad Commands";
                commandsRow.Items.Add(commandsButton);

                // create another ribbon row panel
                var panel2 = new RibbonRowPanel(row);
                panel2.Id = RapidPadPanel2Id;
                panel2.ElementID = RapidPadPanel2Id;
                row.Items.Add(panel2);

                // create three more ribbon rows
                var settingsRow = new RibbonRow(panel2);
                settingsRow.Id = "ID_RP_ROW_SETTINGS";
                settingsRow.ElementID = "ID_RP_ROW_SETTINGS";
                panel2.Items.Add(settingsRow);
                var aboutRow = new RibbonRow(panel2);
                aboutRow.Id = "ID_RP_ROW_ABOUT";
                aboutRow.ElementID = "ID_RP_ROW_ABOUT";
                panel2.Items.Add(aboutRow);
                var helpRow = new RibbonRow(panel2);
                helpRow.Id = "ID_RP_ROW_HELP";
                helpRow.ElementID = "ID_RP_ROW_HELP";
                panel2.Items.Add(helpRow);

                // add buttons to each row, set properties
                var settingsButton = new RibbonCommandButton(settingsRow);
                settingsButton.Text = "Settings";
                settingsButton.MacroID = settingsMacro.ElementID;
                settingsButton.ButtonStyle = RibbonButtonStyle.SmallWithText;
                settingsButton.KeyTip = "Settings";
                settingsButton.TooltipTitle = "RapidPad Settings";
                settingsRow.Items.Add(settingsButton);

                var aboutButton = new RibbonCommandButton(aboutRow);
                aboutButton.Text = "About";
                aboutButton.MacroID = aboutMacro.ElementID;
                aboutButton.ButtonStyle = RibbonButtonStyle.SmallWithText;
                aboutButton.KeyTip = "About";
                aboutButton.TooltipTitle = "About RapidPad";
                aboutRow.Items.Add(aboutButton);

                var helpButton = new RibbonCommandButton(helpRow);
                helpButton.Text = "Help";
                helpButton.MacroID = helpMacro.ElementID;
                helpButton.ButtonStyle = RibbonButtonStyle.SmallWithText;
                helpButton.KeyTip = "Help";
                helpButton.TooltipTitle = "Help";
                helpRow.Items.Add(helpButton);

                // save the file
                var filename = GetCuiFilename();
                // Everything above was built in memory; only this call writes the customization to
                // disk.
                cuixFile.SaveAs(filename);
            });
        }

        public void RegisterCui()
        {
            // Logged before the error handler runs, so the entry appears even when loading fails.
            _logger.Info("inside IConfigurationHandler.RegisterCui");
            _errorHandler.Execute("IConfigurationHandler.RegisterCui", () =>
            {
                // Loads by full file path; ExecuteCuiCommand quotes it so a path with spaces
                // passes as one argument.
                var filename = GetCuiFilename();
                // Load the Partial CUI file...
                ExecuteCuiCommand(true, filename);
            });
        }
        #endregion IConfigurationHandler Members

        private string GetCuiFilename()
        {
            var configurationStatePath = _configurationStateHelper.GetStatePath();

            // With Version "2013" this gives <state path>\RapidPad_2013.cuix, so the version
            // string is part of the file name.
            return Path.Combine(
                configurationStatePath,
                $"RapidPad_{_autoCadVersionInfo.Version}.cuix");
        }

        private string GetImagesPath()
        {
            var configurationStatePath = _configurationStateHelper.GetStatePath();
            string configDirectory = Path.Combine(configurationStatePath, "Images");
            // Creates the Images folder on demand, so WriteImages and CreateCui can both call this
            // without checking first.
            if (!Directory.Exists(configDirectory)) Directory.CreateDirectory(configDirectory);
            return configDirectory;
        }

        private void WriteImages()
        {
            // Writes RP16 and RP32 copies of four icons; the file names must match the paths
            // CreateCui stores in the macros, and each using disposes its bitmap once saved.
            string configDirectory = GetImagesPath();

            //Write the image file
            using (var image = Resources.RP16_About) image.Save(Path.Combine(configDirectory, "RP16_About.png"), ImageFormat.Png);
            using (var image = Resources.RP16_Settings) image.Save(Path.Combine(configDirectory, "RP16_Settings.png"), ImageFormat.Png);
            using (var image = Resources.RP16_Commands) image.Save(Path.Combine(configDirectory, "RP16_Commands.png"), ImageFormat.Png);
            using (var image = Resources.RP16_Help) image.Save(Path.Combine(configDirectory, "RP16_Help.png"), ImageFormat.Png);
            using (var image = Resources.RP32_About) image.Save(Path.Combine(configDirectory, "RP32_About.png"), ImageFormat.Png);
            using (var image = Resources.RP32_Settings) image.Save(Path.Combine(configDirectory, "RP32_Settings.png"), ImageFormat.Png);
            using (var image = Resources.RP32_Commands) image.Save(Path.Combine(configDirectory, "RP32_Commands.png"), ImageFormat.Png);
            using (var image = Resources.RP32_Help) image.Save(Path.Combine(configDirectory, "RP32_Help.png"), ImageFormat.Png);
        }

        private void ExecuteCuiCommand(bool load, string customizationName)
        {
            // setting the FILEDIA system variable to 0 before starting the commands
            var cmdEcho = AutoCadApplication.GetSystemVariable("CMDECHO");
            // Both values are read before anything is changed, so the last two commands put back
            // what the user had.
            var fileDia = AutoCadApplication.GetSystemVariable("FILEDIA");

            // FILEDIA 0 makes the CUI command take the file name from the command line instead of
            // opening a dialog; CMDECHO 0 keeps the queued commands from echoing.
            _autoCadExecutor.Execute("setvar FILEDIA 0 ", false);

            _autoCadExecutor.Execute("setvar CMDECHO 0 ", false);

            // load our customizations via the CUILOAD command
            string command = load ? "cuiload" : "cuiunload";
            // The "_." prefix calls the built-in, English-named command even if it was redefined
            // or localized; the name is quoted so spaces do not split it.
            _autoCadExecutor.Execute($"_.{command} \"{customizationName}\" ", false);

            // Restores are queued after the load command, so they take effect only once it has
            // been sent.
            _autoCadExecutor.Execute($"setvar FILEDIA {fileDia} ", false);

            _autoCadExecutor.Execute($"setvar CMDECHO {cmdEcho} ", false);
        }

        #endregion Methods
    }
}
