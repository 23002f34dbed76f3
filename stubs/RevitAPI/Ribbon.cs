// Stand-in for Revit's UI API: a ribbon panel that keeps the buttons added to it, and the data that
// tells the host which command class a button runs.
namespace Autodesk.Revit.UI
{
    using System.Collections.Generic;

    public class RibbonPanel
    {
        public RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The panel's slots from left to right: a single button, or the buttons stacked in one slot.
        /// </summary>
        public List<IList<RibbonItem>> Slots { get; } = new List<IList<RibbonItem>>();

        public RibbonItem AddItem(PushButtonData itemData)
        {
            var button = new PushButton(itemData);
            Slots.Add(new List<RibbonItem> { button });
            return button;
        }

        public IList<RibbonItem> AddStackedItems(PushButtonData item1, PushButtonData item2, PushButtonData item3)
        {
            var items = new List<RibbonItem> { new PushButton(item1), new PushButton(item2), new PushButton(item3) };
            Slots.Add(items);
            return items;
        }
    }

    public abstract class RibbonItem
    {
    }

    public class PushButton : RibbonItem
    {
        public PushButton(PushButtonData data)
        {
            Data = data;
        }

        public PushButtonData Data { get; }

        /// <summary>
        /// The button's images; the add-in sets WPF images.
        /// </summary>
        public object LargeImage { get; set; }

        public object Image { get; set; }
    }

    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            Name = name;
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string Name { get; }

        public string Text { get; }

        public string AssemblyName { get; }

        public string ClassName { get; }

        public ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp)
        {
            ContextualHelp = contextualHelp;
        }
    }

    public enum ContextualHelpType
    {
        Url
    }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; }

        public string HelpPath { get; }
    }
}
