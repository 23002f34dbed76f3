// Stands in for AutoCAD's customization API (Autodesk.AutoCAD.Customization): a customization
// file as objects, saved by SaveAs and read back by the file constructor in the stand-in's own
// plain format (the XML of DataContractSerializer).
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace Autodesk.AutoCAD.Customization
{
    [DataContract(IsReference = true)]
    public class CustomizationSection
    {
        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(CustomizationSection));

        public CustomizationSection()
        {
            MenuGroup = new MenuGroup();
            PartialCuiFiles = new PartialCuiFileCollection();
        }

        /// <summary>
        /// Reads the file; throws when it is missing or not in the stand-in's format.
        /// </summary>
        public CustomizationSection(string fileName)
        {
            using (var reader = XmlReader.Create(fileName))
            {
                var saved = (CustomizationSection)Serializer.ReadObject(reader);
                MenuGroupName = saved.MenuGroupName;
                MenuGroup = saved.MenuGroup;
                PartialCuiFiles = saved.PartialCuiFiles;
            }
        }

        [DataMember] public string MenuGroupName { get; set; }
        [DataMember] public MenuGroup MenuGroup { get; private set; }

        /// <summary>
        /// The full paths of the partial files a main file loads.
        /// </summary>
        [DataMember] public PartialCuiFileCollection PartialCuiFiles { get; private set; }

        /// <summary>
        /// Writes the whole section, replacing any file of that name.
        /// </summary>
        public void SaveAs(string fileName)
        {
            using (var writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
                Serializer.WriteObject(writer, this);
        }
    }

    [CollectionDataContract(ItemName = "File")]
    public class PartialCuiFileCollection : List<string>
    {
    }

    [DataContract(IsReference = true)]
    public class MenuGroup
    {
        [DataMember] public List<MacroGroup> MacroGroups { get; private set; } = new List<MacroGroup>();
        [DataMember] public List<PopMenu> PopMenus { get; private set; } = new List<PopMenu>();
        [DataMember] public RibbonRoot RibbonRoot { get; private set; } = new RibbonRoot();
    }

    /// <summary>
    /// Macro groups, macros, pop menus and their items add themselves to the owner they are given.
    /// </summary>
    [DataContract(IsReference = true)]
    public class MacroGroup
    {
        public MacroGroup(string name, MenuGroup owner)
        {
            Name = name;
            owner.MacroGroups.Add(this);
        }

        [DataMember] public string Name { get; private set; }
        [DataMember] public List<MenuMacro> MenuMacros { get; private set; } = new List<MenuMacro>();
    }

    [DataContract(IsReference = true)]
    public class MenuMacro
    {
        public MenuMacro(MacroGroup owner, string name, string command, string tag)
        {
            ElementID = tag;
            macro = new Macro { Name = name, Command = command };
            owner.MenuMacros.Add(this);
        }

        [DataMember] public string ElementID { get; set; }
        [DataMember] public Macro macro { get; private set; }
    }

    [DataContract(IsReference = true)]
    public class Macro
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Command { get; set; }
        [DataMember] public string SmallImage { get; set; }
        [DataMember] public string LargeImage { get; set; }

        /// <summary>
        /// The small image file as a bitmap; null when there is none.
        /// </summary>
        public Bitmap SmallImageBitmap => File.Exists(SmallImage) ? new Bitmap(SmallImage) : null;
    }

    [DataContract(IsReference = true)]
    public class PopMenu
    {
        public PopMenu(string name, StringCollection aliases, string tag, MenuGroup owner)
        {
            Name = name;
            Aliases = aliases.Cast<string>().ToList();
            ElementID = tag;
            owner.PopMenus.Add(this);
        }

        [DataMember] public string Name { get; private set; }
        [DataMember] public List<string> Aliases { get; private set; }
        [DataMember] public string ElementID { get; private set; }
        [DataMember] public List<PopMenuItem> PopMenuItems { get; private set; } = new List<PopMenuItem>();
    }

    [DataContract(IsReference = true)]
    public class PopMenuItem
    {
        /// <summary>
        /// An index of -1 puts the item last.
        /// </summary>
        public PopMenuItem(MenuMacro macro, string name, PopMenu owner, int index = -1)
        {
            MenuMacro = macro;
            Name = name;
            owner.PopMenuItems.Insert(index < 0 ? owner.PopMenuItems.Count : index, this);
        }

        [DataMember] public MenuMacro MenuMacro { get; private set; }
        [DataMember] public string Name { get; private set; }
    }

    [DataContract(IsReference = true)]
    public class RibbonRoot
    {
        [DataMember] public List<RibbonPanelSource> RibbonPanelSources { get; private set; } = new List<RibbonPanelSource>();
        [DataMember] public List<RibbonTabSource> RibbonTabSources { get; private set; } = new List<RibbonTabSource>();
    }

    public enum RibbonButtonStyle
    {
        SmallWithText,
        LargeWithText
    }

    /// <summary>
    /// Ribbon elements take the owner they belong to, but the caller adds them to its Items.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(RibbonPanelSource)), KnownType(typeof(RibbonTabSource)), KnownType(typeof(RibbonPanelSourceReference))]
    [KnownType(typeof(RibbonRow)), KnownType(typeof(RibbonRowPanel)), KnownType(typeof(RibbonCommandButton))]
    public abstract class RibbonElement
    {
        [DataMember] public string Id { get; set; }
        [DataMember] public string ElementID { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Text { get; set; }
        [DataMember] public List<RibbonElement> Items { get; private set; } = new List<RibbonElement>();
    }

    [DataContract(IsReference = true)]
    public class RibbonPanelSource : RibbonElement
    {
        public RibbonPanelSource(RibbonRoot owner)
        {
        }
    }

    [DataContract(IsReference = true)]
    public class RibbonTabSource : RibbonElement
    {
        public RibbonTabSource(RibbonRoot owner)
        {
        }

        [DataMember] public List<string> Aliases { get; private set; } = new List<string>();
    }

    [DataContract(IsReference = true)]
    public class RibbonPanelSourceReference : RibbonElement
    {
        public RibbonPanelSourceReference(RibbonTabSource owner)
        {
        }

        /// <summary>
        /// The ElementID of the panel source shown on the tab.
        /// </summary>
        [DataMember] public string PanelId { get; set; }
    }

    [DataContract(IsReference = true)]
    public class RibbonRow : RibbonElement
    {
        public RibbonRow(RibbonElement owner)
        {
        }
    }

    [DataContract(IsReference = true)]
    public class RibbonRowPanel : RibbonElement
    {
        public RibbonRowPanel(RibbonRow owner)
        {
        }
    }

    [DataContract(IsReference = true)]
    public class RibbonCommandButton : RibbonElement
    {
        public RibbonCommandButton(RibbonRow owner)
        {
        }

        /// <summary>
        /// The ElementID of the macro the button runs.
        /// </summary>
        [DataMember] public string MacroID { get; set; }
        [DataMember] public RibbonButtonStyle ButtonStyle { get; set; }
        [DataMember] public string KeyTip { get; set; }
        [DataMember] public string TooltipTitle { get; set; }
    }
}
