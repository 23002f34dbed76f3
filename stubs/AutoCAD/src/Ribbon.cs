// Stands in for AutoCAD's live ribbon (Autodesk.Windows and Autodesk.AutoCAD.Ribbon): the tabs
// and panels the host shows for the loaded customization files.
using System;
using System.Collections.Generic;

namespace Autodesk.Windows
{
    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }

    public class RibbonTab
    {
        /// <summary>
        /// "ACAD." followed by the ElementID of the customization file's tab.
        /// </summary>
        public string Id { get; internal set; }

        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }

    public class RibbonPanel
    {
        public RibbonPanelContent Source { get; internal set; }
    }

    /// <summary>
    /// What a panel shows of its panel source: the source's Id, and its row panels and buttons
    /// (rows only lay them out and are not kept).
    /// </summary>
    public class RibbonPanelContent
    {
        public string Id { get; internal set; }

        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonItem
    {
    }

    public class RibbonRowPanel : RibbonItem
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }
}

namespace Autodesk.AutoCAD.Ribbon
{
    public static class RibbonServices
    {
        public static RibbonPaletteSet RibbonPaletteSet { get; } = new RibbonPaletteSet();
    }

    public class RibbonPaletteSet
    {
        public global::Autodesk.Windows.RibbonControl RibbonControl { get; } = new global::Autodesk.Windows.RibbonControl();
    }

    public class RibbonCommandButton : global::Autodesk.Windows.RibbonItem
    {
        /// <summary>
        /// The page the ribbon's help opens for this button.
        /// </summary>
        public Uri HelpSource { get; set; }
    }
}
