// Stands in for AutoCAD's loading of customization files: the main file MENUNAME names, the
// partial files it lists, and their ribbon panels on the live ribbon.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Customization;
using Autodesk.Windows;
using CuiRibbonRowPanel = Autodesk.AutoCAD.Customization.RibbonRowPanel;
using CuiRibbonCommandButton = Autodesk.AutoCAD.Customization.RibbonCommandButton;
using LiveRibbonRowPanel = Autodesk.Windows.RibbonRowPanel;
using LiveRibbonCommandButton = Autodesk.AutoCAD.Ribbon.RibbonCommandButton;
using RibbonServices = Autodesk.AutoCAD.Ribbon.RibbonServices;

namespace Autodesk.AutoCAD.Internal
{
    internal static class Customizations
    {
        /// <summary>
        /// For each loaded menu group: its partial file and the panels shown for it.
        /// </summary>
        private static readonly Dictionary<string, KeyValuePair<string, List<RibbonPanel>>> Loaded =
            new Dictionary<string, KeyValuePair<string, List<RibbonPanel>>>(StringComparer.OrdinalIgnoreCase);

        private static RibbonControl LiveRibbon => RibbonServices.RibbonPaletteSet.RibbonControl;

        private static string MainFile => CommandLine.GetVariable("MENUNAME") + ".cuix";

        /// <summary>
        /// MENUNAME is "acad" in the user's AutoCAD folder; the main file is created empty when
        /// missing, and the partial files it lists are shown.
        /// </summary>
        internal static void Start()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AutoCAD");
            Directory.CreateDirectory(folder);
            CommandLine.SetVariable("MENUNAME", Path.Combine(folder, "acad"));
            if (!File.Exists(MainFile))
                new CustomizationSection().SaveAs(MainFile);
            foreach (var file in new CustomizationSection(MainFile).PartialCuiFiles.Where(File.Exists))
                Show(file);
            CommandLine.Add("CUILOAD", 1, a => Load(a[0]));
            CommandLine.Add("CUIUNLOAD", 1, a => Unload(a[0]));
        }

        private static void Load(string file)
        {
            if (OpensFileDialog("CUILOAD"))
                return;
            var group = Show(file);
            var main = new CustomizationSection(MainFile);
            if (!main.PartialCuiFiles.Contains(file))
            {
                main.PartialCuiFiles.Add(file);
                main.SaveAs(MainFile);
            }
            CommandLine.Write($"Customization file loaded successfully. Customization Group: {group}\n");
        }

        private static void Unload(string group)
        {
            if (OpensFileDialog("CUIUNLOAD"))
                return;
            if (!Loaded.TryGetValue(group, out var loaded))
            {
                CommandLine.Write($"Customization Group {group} is not loaded.\n");
                return;
            }
            Hide(group);
            var main = new CustomizationSection(MainFile);
            main.PartialCuiFiles.Remove(loaded.Key);
            main.SaveAs(MainFile);
            CommandLine.Write($"Customization Group {group} unloaded.\n");
        }

        /// <summary>
        /// With FILEDIA other than 0 the command would ask for its file in a dialog, which the
        /// stand-in does not have.
        /// </summary>
        private static bool OpensFileDialog(string command)
        {
            if (Equals(CommandLine.GetVariable("FILEDIA"), "0"))
                return false;
            CommandLine.Write($"{command} opens a file dialog while FILEDIA is not 0.\n");
            return true;
        }

        /// <summary>
        /// Puts the file's panels on their tabs ("ACAD." + the tab's ElementID); returns its group.
        /// </summary>
        private static string Show(string file)
        {
            var section = new CustomizationSection(file);
            var root = section.MenuGroup.RibbonRoot;
            var panels = new List<RibbonPanel>();
            Hide(section.MenuGroupName);
            foreach (var tabSource in root.RibbonTabSources)
            {
                var id = "ACAD." + tabSource.ElementID;
                var tab = LiveRibbon.Tabs.Find(t => t.Id == id);
                if (tab == null)
                    LiveRibbon.Tabs.Add(tab = new RibbonTab { Id = id });
                foreach (var reference in tabSource.Items.OfType<RibbonPanelSourceReference>())
                    foreach (var source in root.RibbonPanelSources.Where(s => s.ElementID == reference.PanelId))
                    {
                        var panel = new RibbonPanel { Source = new RibbonPanelContent { Id = source.Id } };
                        panel.Source.Items.AddRange(Shown(source.Items));
                        tab.Panels.Add(panel);
                        panels.Add(panel);
                    }
            }
            Loaded[section.MenuGroupName] = new KeyValuePair<string, List<RibbonPanel>>(file, panels);
            return section.MenuGroupName;
        }

        /// <summary>
        /// Only rows, row panels and command buttons are carried over here, and buttons come out
        /// with no label or command. AutoCAD also shows other ribbon item kinds and gives its
        /// buttons their text and macro.
        /// </summary>
        private static IEnumerable<RibbonItem> Shown(IEnumerable<RibbonElement> elements)
        {
            foreach (var element in elements)
            {
                if (element is RibbonRow)
                {
                    foreach (var item in Shown(element.Items))
                        yield return item;
                }
                else if (element is CuiRibbonRowPanel)
                {
                    var rowPanel = new LiveRibbonRowPanel();
                    rowPanel.Items.AddRange(Shown(element.Items));
                    yield return rowPanel;
                }
                else if (element is CuiRibbonCommandButton)
                    yield return new LiveRibbonCommandButton();
            }
        }

        private static void Hide(string group)
        {
            if (group == null || !Loaded.TryGetValue(group, out var loaded))
                return;
            foreach (var tab in LiveRibbon.Tabs)
                tab.Panels.RemoveAll(loaded.Value.Contains);
            Loaded.Remove(group);
        }
    }
}
