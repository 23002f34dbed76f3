/*
 * Builds, saves, loads, unloads and deletes a partial customization (.cuix) file that adds a
 * pull-down menu and a ribbon panel on the Add-ins tab, and points that panel's buttons at a local
 * help page. CreateCui writes the button images and the file under the state path from
 * IConfigurationStateHelper; RegisterCui then loads that same file through the command line, while
 * UnRegisterCui and DeleteCui undo those two steps. GetCuiFilename is where both writing and
 * loading get the path, so they stay in step. SetupCui and SetupHelpFilenames do not act at once:
 * they queue a command string on a background task that waits until the drawing can take input.
 * SetupHelpFilenames finds the live ribbon buttons by the same ID constants that CreateCui
 * assigns.
 */
using System;
using System.Collections.Specialized;
using System.Drawing.Imaging;
using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Application;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using RibbonPanel = Autodesk.Windows.RibbonPanel;
using Ixletro.Client.Logging;
using Ixletro.Client.Core.Contracts.Services;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.BootLoader.Core;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.ErrorHandling;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;
using Ixletro.Client.BootLoader.Core.Extensions;
using RibbonRowPanel = Autodesk.Windows.RibbonRowPanel;
using Resources = Ixletro.Client.BootLoader.Core.Properties.Resources;

namespace Ixletro.Client.BootLoader.AutoCAD
{
	public class ConfigurationHandler : IConfigurationHandler
	{
		/// <summary>
		/// These identifiers are shared between CreateCui, which stamps them onto the customization
		/// elements, and SetupHelpFilenames, which looks for them on the live ribbon; changing one
		/// side without the other leaves the help lookup finding nothing.
		/// </summary>
		public const string AddInTabElementId = "RBN_00012112";
		public const string AddInTabId = "ID_ADDINSTAB";
		public const string RapidPadPanel1Id = "ID_RP_PANEL1";
		public const string RapidPadPanel2Id = "ID_RP_PANEL2";
		public const string RapidPadPanelSourceId = "ID_RP_PANELSOURCE";
		/// <summary>
		/// Used as the menu group name and the pull-down and panel title. UnRegisterCui also passes
		/// it as the name for the unload command.
		/// </summary>
		public const string MenuName = "RapidPad";

		private readonly IConfigurationStateHelper _configurationStateHelper;
		private readonly ILogger _logger;
		private readonly IAutoCadExecutor _autoCadExecutor;
		private readonly IErrorHandler _errorHandler;
		private readonly IMessageWriter _messageWriter;
		private readonly IAutoCadVersionInfo _autoCadVersionInfo;

		public ConfigurationHandler(
				IConfigurationStateHelper configurationStateHelper, 
				ILogger<ConfigurationHandler> logger, 
				IAutoCadExecutor autoCadExecutor, 
				IErrorHandler errorHandler, 
				IMessageWriter messageWriter,
				IAutoCadVersionInfo autoCadVersionInfo)
		{
			_configurationStateHelper = configurationStateHelper;
			_logger = logger;
			_autoCadExecutor = autoCadExecutor;
			_errorHandler = errorHandler;
			_messageWriter = messageWriter;
			_autoCadVersionInfo = autoCadVersionInfo;
		}

		/// <summary>
		/// Only queues the command and returns. The catch logs and rethrows failures in logging,
		/// messaging or starting the task, but not anything thrown later inside the queued task,
		/// which is not awaited.
		/// </summary>
		public void SetupCui()
		{
			try
			{
				_logger.Info("inside IConfigurationHandler.SetupCui");
				_messageWriter.WriteMessage("Setting up RapidPad Partial CUI.");
				WaitForCommandPromptAndExecute("rpSetupCui");
			}
			catch (System.Exception e)
			{
				_logger.Error("exception inside IConfigurationHandler.SetupCui", e);
				throw;
			}
		}

		/// <summary>
		/// Static, so the count is shared by every instance for the life of the process and is not
		/// reset in this class; once it reaches 3, further misses are only logged.
		/// </summary>
		private static int HelpFilenameSetupRetries = 0;

		/// <summary>
		/// With deferWhenCommandPromptReady true (the default) this only queues the
		/// rpSetupHelpFilenames command; with false it walks the live ribbon at once.
		/// </summary>
		public void SetupHelpFilenames(bool deferWhenCommandPromptReady = true)
		{
			_errorHandler.Execute("IConfigurationHandler.SetupHelpFilenames", () =>
				{
					if (deferWhenCommandPromptReady)
					{
						WaitForCommandPromptAndExecute("rpSetupHelpFilenames");
					}
					else
					{
						// hacked from http://adndevblog.typepad.com/autocad/2012/05/autocad-2013-api-support-for-new-ribbon-user-interface.html since I do not see RapidPad's Ribbon Panel and I'm only able to reference "Add-ins" Ribbon Tab
						bool helpReferenced = false;
						// Walks tab, then panel, then panel source items, then row panels, then
						// command buttons. Every RibbonCommandButton inside a row panel of the
						// matching panel source gets the same help URI, and one hit is enough to
						// count as success.
						RibbonControl ribbon = RibbonServices.RibbonPaletteSet.RibbonControl;
						foreach (RibbonTab tab in ribbon.Tabs)
						{
							// Matches the runtime Id built by FormatWith from the "ACAD." prefix
							// and AddInTabElementId, the element ID CreateCui gives a tab it
							// creates itself.
							if (tab.Id != "ACAD.{0}".FormatWith(AddInTabElementId)) continue;
							foreach (RibbonPanel panel in tab.Panels)
							{
								// Matches the panel source whose Id is RapidPadPanelSourceId, as
								// assigned in CreateCui.
								if (panel.Source.Id != RapidPadPanelSourceId) continue;
								foreach (Autodesk.Windows.RibbonItem item in panel.Source.Items)
								{
									if (!(item is RibbonRowPanel)) continue;
									RibbonRowPanel rowPanel = item as RibbonRowPanel;
									foreach (Autodesk.Windows.RibbonItem subitem in rowPanel.Items)
									{
										if (!(subitem is Autodesk.AutoCAD.Ribbon.RibbonCommandButton)) continue;
										Autodesk.AutoCAD.Ribbon.RibbonCommandButton commandButton = subitem as Autodesk.AutoCAD.Ribbon.RibbonCommandButton;
										var appPath = Assembly.GetExecutingAssembly().Location;
										// Resolves against the folder of the executing assembly,
										// so the help page must sit beside that assembly in a Help
										// subfolder.
										var helpFilename = Path.Combine(Path.GetDirectoryName(appPath), @".\Help\AutoCAD.Index.html");
										commandButton.HelpSource = new Uri(helpFilename, UriKind.RelativeOrAbsolute);
										helpReferenced = true;
									}
								}
							}
						}

						// Retry trace: misses that find the count at 0, 1 and 2 each queue the
						// command again and raise the count to 1, 2 and 3. The next miss finds 3
						// and logs the error instead of queuing.
						if (!helpReferenced)
						{
							if (HelpFilenameSetupRetries == 3)
							{
								_logger.Error("Couldn't find RapidPad toolbar using AdWindows.dll. Failed in 4 attempts...");
							}
							else
							{
								WaitForCommandPromptAndExecute("rpSetupHelpFilenames");
								HelpFilenameSetupRetries++;
							}
						}
						else
						{
							_logger.Info("Updated Help location for AutoCAD toolbar.");
						}
					}
				});
		}

		/// <summary>
		/// Returns at once. A background task polls readiness every 500 ms with no limit on
		/// waiting, then sends the command with a trailing space, which ends the command name at
		/// the command line as Enter would.
		/// </summary>
		private void WaitForCommandPromptAndExecute(string command)
		{
			Task.Factory.StartNew(() =>
			{
				while (!IsDocumentReadyForInput())
				{
					Thread.Sleep(TimeSpan.FromMilliseconds(500));
				}
				_autoCadExecutor.Execute(command + " ", false);
			});
		}

		/// <summary>
		/// Ready means a working database exists and the application reports itself quiescent.
		/// ready starts false and is set only inside the delegate, so anything that stops the
		/// assignment reports not ready.
		/// </summary>
		private bool IsDocumentReadyForInput()
		{
			var ready = false;
			_errorHandler.Execute("IConfigurationHandler.IsDocumentReadyForInput", () =>
			{
				Database workingDatabase = HostApplicationServices.WorkingDatabase;
				ready = workingDatabase != null && AcadApplication.IsQuiescent;
			});
			return ready;
		}

		/// <summary>
		/// Reads the MENUNAME system variable as the main customization file's base name and
		/// appends ".cuix"; a null value yields just ".cuix". Opens that section and unloads only
		/// if its partial files list the path from GetCuiFilename; otherwise nothing is sent.
		/// </summary>
		public void UnRegisterCui()
		{
			_errorHandler.Execute("IConfigurationHandler.UnRegisterCui", () =>
				{
					_logger.Info("inside IConfigurationHandler.UnRegisterCui");
					string expectedCustomizationName = GetCuiFilename();
					var customizationName = AcadApplication.GetSystemVariable("MENUNAME")?.ToString() + ".cuix";
					var customizationSection = new CustomizationSection(customizationName);
					PartialCuiFileCollection partialCuiFiles = customizationSection.PartialCuiFiles;
					if (partialCuiFiles.Contains(expectedCustomizationName))
					{
						// Unloads by menu group name (MenuName), not by file path, whereas
						// RegisterCui loads by path.
						ExecuteCuiCommand(false, MenuName);
					}
				});
		}

        /// <summary>
        /// Does nothing when the file is absent. The images folder filled by WriteImages is left in
        /// place.
        /// </summary>
        public void DeleteCui()
        {
			_errorHandler.Execute("IConfigurationHandler.DeleteCui", () =>
			{
				var filename = GetCuiFilename();
				_logger.Info(string.Format("checking for CUI file '{0}'", filename));
				if (File.Exists(filename))
				{
					_logger.Info(string.Format("deleting CUI file '{0}'", filename));
					File.Delete(filename);
				}
			 });
        }

		/// <summary>
		/// Must run before RegisterCui, which loads the file this saves. Images are written first
		/// because the macros store their file paths. The whole section is rebuilt in memory each
		/// time and then saved as one file.
		/// </summary>
		public void CreateCui()
		{
			_errorHandler.Execute("IConfigurationHandler.CreateCui", () =>
				{
					_logger.Info("inside IConfigurationHandler.CreateCui");
					WriteImages();

					var customizationSection = new CustomizationSection();

					// Create a new menu group and assign it to the customization section.
					// You can also create the menu group first and then add it to the customization
					// section as long as the menu group file is made a PartialCuiFile item of the
					// customization section.
					customizationSection.MenuGroupName = MenuName;

					// Populate the new menu group
					MacroGroup macroGroup = new MacroGroup(
						   MenuName,
						   customizationSection.MenuGroup
						   );
					// This is the same folder WriteImages just filled; GetImagesPath creates it if
					// it is missing.
					var imagesPath = GetImagesPath();
					// Add a few menu macros
					MenuMacro settingsMacro =
						new MenuMacro(
							macroGroup,
							"Settings",
							string.Format("^C^C{0}", "rpSettings"),
							"ID_RP_SETTINGS");
					// The ribbon buttons below reference this ElementID through MacroID, so the
					// two must match. The "^C^C" prefix cancels any running command before the
					// macro's own command starts.
					settingsMacro.ElementID = "ID_RP_SETTINGS";
					settingsMacro.macro.SmallImage = Path.Combine(imagesPath, "RP16_Settings.png");
					settingsMacro.macro.LargeImage = Path.Combine(imagesPath, "RP32_Settings.png");
					MenuMacro aboutMacro =
						new MenuMacro(
							macroGroup,
							"About",
							string.Format("^C^C{0}", "rpAbout"),
							"ID_RP_ABOUT");
					aboutMacro.ElementID = "ID_RP_ABOUT";
					aboutMacro.macro.SmallImage = Path.Combine(imagesPath, "RP16_About.png");
					aboutMacro.macro.LargeImage = Path.Combine(imagesPath, "RP32_About.png");
					MenuMacro commandsMacro =
						new MenuMacro(
							macroGroup,
							"Commands",
							string.Format("^C^C{0}", "rpCommands"),
							"ID_RP_COMMANDS");
					commandsMacro.ElementID = "ID_RP_COMMANDS";
					commandsMacro.macro.SmallImage = Path.Combine(imagesPath, "RP16_Commands.png");
					commandsMacro.macro.LargeImage = Path.Combine(imagesPath, "RP32_Commands.png");
					MenuMacro helpMacro =
						new MenuMacro(
							macroGroup,
							"Help",
							string.Format("^C^C{0}", "rpHelp"),
							"ID_RP_HELP");
					helpMacro.ElementID = "ID_RP_HELP";
					helpMacro.macro.SmallImage = Path.Combine(imagesPath, "RP16_Help.png");
					helpMacro.macro.LargeImage = Path.Combine(imagesPath, "RP32_Help.png");

					// Create a new pop menu and add the menu macros to the pop menu
					var aliases = new StringCollection { "POP15" };
					PopMenu popMenu = new PopMenu(
						  MenuName,
						  aliases,
						  "ID_RP_POPMENU",
						  customizationSection.MenuGroup
						  );

					// Each item is created with popMenu as its parent, attaching its macro under
					// the shown label.
					PopMenuItem popSettings = new PopMenuItem(
						 settingsMacro, "Settings", popMenu, -1);
					PopMenuItem popAbout = new PopMenuItem(
						 aboutMacro, "About", popMenu, -1);
					PopMenuItem popCommands = new PopMenuItem(
						 commandsMacro, "Commands", popMenu, -1);
					PopMenuItem popHelp = new PopMenuItem(
						 helpMacro, "Help", popMenu, -1);
				
					var ribbonRoot = customizationSection.MenuGroup.RibbonRoot;
					// The panel reference points at this ElementID through panelRef.PanelId, and
					// SetupHelpFilenames looks for it as panel.Source.Id.
					var panelSource = new Autodesk.AutoCAD.Customization.RibbonPanelSource(ribbonRoot)
					{
						Id = RapidPadPanelSourceId,
						ElementID = RapidPadPanelSourceId,
						Text = MenuName,
						Name = MenuName
					};
					ribbonRoot.RibbonPanelSources.Add(panelSource);

					// find any/all tabs called "Add-Ins" - there may be multiple after some uninstalls/installs and renaming
					RibbonTabSource addinTab = null;
					// The loop does not break, so when several tabs carry the AddInTabId alias,
					// the last one wins.
					foreach (RibbonTabSource tab in ribbonRoot.RibbonTabSources)
					{
						foreach (String alias in tab.Aliases)
						{
							if (alias.Equals(AddInTabId))
								addinTab = tab;
						}
					}
					// if no "Add-ins" tab create one with the specific ID needed
					if (null == addinTab)
					{
						// A tab created here gets AddInTabElementId as its ElementID; a tab found
						// above keeps whatever element ID it already has.
						addinTab = new RibbonTabSource(ribbonRoot);
						addinTab.Id = AddInTabId;
						addinTab.Aliases.Add(AddInTabId);
						addinTab.ElementID = AddInTabElementId;
						addinTab.Name = "Add-ins";
						addinTab.Text = "Add-ins";
						ribbonRoot.RibbonTabSources.Add(addinTab);
					}
					
					// Places the panel on the chosen tab by reference; without it the panel source
					// exists but appears on no tab.
					RibbonPanelSourceReference panelRef = new RibbonPanelSourceReference(addinTab);
					panelRef.PanelId = panelSource.ElementID;
					addinTab.Items.Add(panelRef);

					// Layout: one top row holds two row panels. panel1 has a single row with a
					// small Commands button, and panel2 stacks three rows holding large Settings,
					// About and Help buttons.
					var row = new RibbonRow(panelSource);
					row.Id = "ID_RP_ROW";
					row.ElementID = "ID_RP_ROW";
					panelSource.Items.Add(row);

					var panel1 = new Autodesk.AutoCAD.Customization.RibbonRowPanel(row)
					{
						Id = RapidPadPanel1Id,
						ElementID = RapidPadPanel1Id
					};

					row.Items.Add(panel1);

					// ROW 1 - COMMANDS
					var commandsRow = new RibbonRow(panel1);
					commandsRow.Id = "ID_RP_ROW_COMMANDS";
					commandsRow.ElementID = "ID_RP_ROW_COMMANDS";
					panel1.Items.Add(commandsRow);

					var commandsButton = new Autodesk.AutoCAD.Customization.RibbonCommandButton(commandsRow)
					{
						Text = "Commands",
						MacroID = commandsMacro.ElementID,
						ButtonStyle = RibbonButtonStyle.SmallWithText,
						KeyTip = "Commands",
						TooltipTitle = "RapidPad Commands"
					};
					commandsRow.Items.Add(commandsButton);

					var panel2 = new Autodesk.AutoCAD.Customization.RibbonRowPanel(row)
					{
						Id = RapidPadPanel2Id,
						ElementID = RapidPadPanel2Id
					};

					row.Items.Add(panel2);

					// ROW 1 - SETTINGS
					var settingsRow = new RibbonRow(panel2);
					settingsRow.Id = "ID_RP_ROW_SETTINGS";
					settingsRow.ElementID = "ID_RP_ROW_SETTINGS";
					panel2.Items.Add(settingsRow);
					// ROW 2 - ABOUT
					var aboutRow = new RibbonRow(panel2);
					aboutRow.Id = "ID_RP_ROW_ABOUT";
					aboutRow.ElementID = "ID_RP_ROW_ABOUT";
					panel2.Items.Add(aboutRow);
					// ROW 3 - HELP
					var helpRow = new RibbonRow(panel2);
					helpRow.Id = "ID_RP_ROW_HELP";
					helpRow.ElementID = "ID_RP_ROW_HELP";
					panel2.Items.Add(helpRow);

					var settingsButton = new Autodesk.AutoCAD.Customization.RibbonCommandButton(settingsRow)
					{
						Text = "Settings",
						MacroID = settingsMacro.ElementID,
						ButtonStyle = RibbonButtonStyle.LargeWithText,
						KeyTip = "Settings",
						TooltipTitle = "RapidPad Settings"
					};
					settingsRow.Items.Add(settingsButton);

					var aboutButton = new Autodesk.AutoCAD.Customization.RibbonCommandButton(aboutRow)
					{
						Text = "About",
						MacroID = aboutMacro.ElementID,
						ButtonStyle = RibbonButtonStyle.LargeWithText,
						KeyTip = "About",
						TooltipTitle = "About RapidPad"
					};
					aboutRow.Items.Add(aboutButton);

					var helpButton = new Autodesk.AutoCAD.Customization.RibbonCommandButton(helpRow)
					{
						Text = "Help",
						MacroID = helpMacro.ElementID,
						ButtonStyle = RibbonButtonStyle.LargeWithText,
						KeyTip = "Help",
						TooltipTitle = "Help",
					};
					helpRow.Items.Add(helpButton);

					var filename = GetCuiFilename();
					// Saves to the same path that RegisterCui loads and DeleteCui removes.
					customizationSection.SaveAs(filename);
				});
		}

		public void RegisterCui()
		{
			// Expects CreateCui to have saved the file first, since it loads by the full path
			// through ExecuteCuiCommand.
			_logger.Info("inside IConfigurationHandler.RegisterCui");
			_errorHandler.Execute("IConfigurationHandler.RegisterCui", () =>
				{
					var filename = GetCuiFilename();
					ExecuteCuiCommand(true, filename);
				});
		}

		private string GetCuiFilename()
		{
			string statePath = _configurationStateHelper.GetStatePath();
			// For example, with Version "2017" the file is RapidPad_2017.cuix under the state
			// path, so each host version keeps its own file.
			return Path.Combine(statePath, $"RapidPad_{_autoCadVersionInfo.Version}.cuix");
		}

		private string GetImagesPath()
		{
			string statePath = _configurationStateHelper.GetStatePath();
			var result = Path.Combine(statePath, "Images");
			// Directory.CreateDirectory also creates any missing parent folders of the state path.
			if (!Directory.Exists(result)) Directory.CreateDirectory(result);
			return result;
		}

		private void WriteImages()
		{
			var path = GetImagesPath();
			// Saves each embedded image as PNG under the file names CreateCui's macros refer to,
			// disposing each one after saving.
			using (var image = Resources.RP16_About) image.Save(Path.Combine(path, "RP16_About.png"), ImageFormat.Png);
			using (var image = Resources.RP16_Settings) image.Save(Path.Combine(path, "RP16_Settings.png"), ImageFormat.Png);
			using (var image = Resources.RP16_Commands) image.Save(Path.Combine(path, "RP16_Commands.png"), ImageFormat.Png);
			using (var image = Resources.RP16_Help) image.Save(Path.Combine(path, "RP16_Help.png"), ImageFormat.Png);
			using (var image = Resources.RP32_About) image.Save(Path.Combine(path, "RP32_About.png"), ImageFormat.Png);
			using (var image = Resources.RP32_Settings) image.Save(Path.Combine(path, "RP32_Settings.png"), ImageFormat.Png);
			using (var image = Resources.RP32_Commands) image.Save(Path.Combine(path, "RP32_Commands.png"), ImageFormat.Png);
			using (var image = Resources.RP32_Help) image.Save(Path.Combine(path, "RP32_Help.png"), ImageFormat.Png);
		}

		private void ExecuteCuiCommand(bool load, string customizationName)
		{
			// Captures the current values before overwriting them; reading them after the setvar
			// calls would restore 0. Example: load true with path P sends _.cuiload "P" followed
			// by a space. The quotes keep spaces in the path from ending the argument, the
			// trailing space submits it, and the "_." prefix asks for the built-in English command
			// name.
			var cmdecho = AcadApplication.GetSystemVariable("CMDECHO");
			var filedia = AcadApplication.GetSystemVariable("FILEDIA");
			// don't open file dialogs while the customization file is processed
			_autoCadExecutor.Execute("setvar FILEDIA 0 ", false);
			// don't show the CUI LOAD command in the C@L
			_autoCadExecutor.Execute("setvar CMDECHO 0 ", false);
			// perform load or unload
            var cuiCommand = load ? "cuiload" : "cuiunload";
			_autoCadExecutor.Execute(string.Format("_.{0} \"{1}\" ", cuiCommand, customizationName), false);
			// set the FILEDIA system variable back to what it was so the user gets file dialogs as before
			_autoCadExecutor.Execute(string.Format("setvar FILEDIA {0} ", filedia), false);
			// restore the previous CMDECHO setting
			_autoCadExecutor.Execute(string.Format("setvar CMDECHO {0} ", cmdecho), false);
		}
	}
}
