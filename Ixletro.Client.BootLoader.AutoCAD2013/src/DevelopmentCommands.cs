/*
 * Adds an AutoCAD command that reads the main customization file, collects each menu macro's name,
 * command and small icon, and writes them as JSON to AutoCadCommands.json beside the running
 * assembly. GenerateCommandList fills _items through SaveCommandItem, which turns each icon into a
 * Base64 PNG via ImageToBase64; the list is then wrapped in an AutoCadConfigurationFile and
 * serialized with Json.NET.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Runtime;
using Ixletro.Client.AutoCAD.Core.Actions;
using Ixletro.Client.BootLoader.Core.Extensions;
using Ixletro.Client.Core.Configuration.CommandFiles;
using Ixletro.Client.Core.Contracts.Files;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;
using Newtonsoft.Json;
using AutoCadApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    #region DevelopmentCommands

    public class DevelopmentCommands
    {
        #region Members

        /// <summary>
        /// Resolved at the start of each run, not in a constructor.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Recreated on every run, so results from an earlier run are dropped.
        /// </summary>
        private IList<AutoCadCommandItem> _items;

        #endregion

        #region Methods

        [CommandMethod("rpDevGenerateCommandList")]
        public void GenerateCommandList()
        {
            try
            {
                _items = new List<AutoCadCommandItem>();
                _logger = RapidPadServiceLocator.Instance.Resolve<ILogger<DevelopmentCommands>>();
                string menuName = AutoCadApplication.GetSystemVariable("MENUNAME")?.ToString() + ".cuix";

                CustomizationSection customizationSection = new CustomizationSection(menuName);

                // Only the macro groups of this file's own menu group are read.
                foreach (MacroGroup macroGroup in customizationSection.MenuGroup.MacroGroups)
                {
                    foreach (MenuMacro menuMacro in macroGroup.MenuMacros)
                    {
                        // Entries with no macro data or no command are logged and skipped rather
                        // than stopping the scan.
                        if (menuMacro.macro == null)
                        {
                            _logger.Warn("MenuMacro.macro is null. ElementID {0}".FormatWith(menuMacro.ElementID));
                            continue;
                        }

                        Macro macro = menuMacro.macro;
                        _logger.Info("Found macro with text '{0}' and command '{1}'".FormatWith(macro.Name, macro.Command));

                        string command = macro.Command;
                        if (command == null)
                        {
                            _logger.Warn("macro.Command is null. macro.Name {0}".FormatWith(macro.Name));
                            continue;
                        }

                        // Strips ^C^C only when it sits at position 0, ignoring case: "^c^c
                        // rpAbout" becomes "rpAbout" after the trim, while "_LINE ^C^C" is kept as
                        // it is.
                        if (command.IndexOf("^C^C", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            command = command.Substring(4, command.Length - 4).Trim();
                        }

                        // Duplicates are compared ignoring case, so the first macro with a given
                        // command wins and later ones are only logged.
                        if (_items.Any(x => x.Command.Equals(command, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            _logger.Warn($"Found duplicate command '{command}'");
                            continue;
                        }

                        SaveCommandItem(macro.Name, command, macro.SmallImageBitmap);
                    }
                }

                AutoCadConfigurationFile configFile = new AutoCadConfigurationFile();
                configFile.Commands = _items;

                //Convert c:/users/{loginname}/AppData/Roaming/Autodesk/AutoCAD C3D 2013/RapidPad/ to the executing location
                string location = Assembly.GetExecutingAssembly().Location;
                string fileLocation = Path.Combine(Path.GetDirectoryName(location), "AutoCadCommands.json");

                // Any existing file is removed first, so the output holds only this run's
                // commands.
                if (File.Exists(fileLocation))
                    File.Delete(fileLocation);

                string json = JsonConvert.SerializeObject(configFile);
                File.WriteAllText(fileLocation, json);
            }
            catch (System.Exception e)
            {
                // Uses the default logger because the failure may come before _logger is resolved.
                Logger.DefaultLogger.Error("Exception occured in GenerateCommandList.", e);
            }

        }

        private void SaveCommandItem(string name, string command, Bitmap image)
        {
            string imageBase64 = null;
            // A macro without a small image is saved with a null Base64Image.
            if (image != null)
            {
                imageBase64 = ImageToBase64(image, ImageFormat.Png);
            }

            AutoCadCommandItem item = new AutoCadCommandItem()
            {
                Name = name,
                Command = command,
                Base64Image = imageBase64,
            };

            _items.Add(item);
        }

        private string ImageToBase64(Image image, ImageFormat format)
        {
            // Encodes the image in the given format, PNG for every caller here, and returns the
            // bytes as Base64 text.
            using (MemoryStream ms = new MemoryStream())
            {
                // Convert Image to byte[]
                image.Save(ms, format);
                byte[] imageBytes = ms.ToArray();

                // Convert byte[] to Base64 String
                return Convert.ToBase64String(imageBytes);
            }
        }

        #endregion

    }

    #endregion
}
