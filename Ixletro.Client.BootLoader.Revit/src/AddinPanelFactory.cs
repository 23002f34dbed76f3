/*
 * Builds the add-in's ribbon panel in Revit: one large Commands button, then a stack of Settings,
 * About and Help buttons. Each button is bound to a command class in this assembly. Create gets
 * its UIApplication from ApplicationFactory, so that factory must be initialized first or the call
 * throws.
 */
namespace Ixletro.Client.BootLoader.Revit
{
    using System.Linq;
    using System.Reflection;

    using Autodesk.Revit.UI;

    using Ixletro.Client.BootLoader.Revit.Annotations;

    public class AddinPanelFactory
    {
        private const string HelpUrl = "http://www.rapidpad-vendor.example/RapidPad/Help";

        private readonly ApplicationFactory _applicationFactory;

        public AddinPanelFactory(ApplicationFactory applicationFactory)
        {
            _applicationFactory = applicationFactory;
        }

        public void Create()
        {
            var uiApplication = _applicationFactory.GetUiApplication();
            var ribbonPanel = uiApplication.CreateRibbonPanel("RapidPad");
            // Revit loads the command types from this same assembly file, so the class names built
            // below must match types compiled into it.
            var assemblyPath = Assembly.GetExecutingAssembly().Location;

            var commandsData = CreateButtonData("Commands", "ShowCommandsWindowCommand", assemblyPath);
            var settingsData = CreateButtonData("Settings", "ShowSettingsWindowCommand", assemblyPath);
            var aboutData = CreateButtonData("About", "ShowAboutWindowCommand", assemblyPath);
            var helpData = CreateButtonData("Help", "ShowHelpCommand", assemblyPath);

            var commandsButton = ribbonPanel.AddItem(commandsData) as PushButton;
            // AddStackedItems returns the items in argument order, so indexes 0, 1 and 2 are
            // Settings, About and Help.
            var items = ribbonPanel.AddStackedItems(settingsData, aboutData, helpData);

            var settingsButton = items.ElementAt(0) as PushButton;
            var aboutButton = items.ElementAt(1) as PushButton;
            var helpButton = items.ElementAt(2) as PushButton;

            // Only the Commands button gets a large image; the stacked buttons get only small
            // images.
            AddImages(commandsButton, "Commands", null);
            AddImages(settingsButton, null, "Settings");
            AddImages(aboutButton, null, "About");
            AddImages(helpButton, null, "Help");
        }

        private void AddImages([NotNull] PushButton button, string largeImageName, string smallImageName)
        {
            // A null name leaves that image unset. Images are read by pack URI from the Resources
            // folder of the Core assembly, so "Help" becomes .../Resources/Help.png.
            if (largeImageName != null)
                button.LargeImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(string.Format("pack://application:,,,/Ixletro.Client.BootLoader.Revit.Core;component/Resources/{0}.png", largeImageName)));

            if (smallImageName != null)
                button.Image = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(string.Format("pack://application:,,,/Ixletro.Client.BootLoader.Revit.Core;component/Resources/{0}.png", smallImageName)));
        }

        private PushButtonData CreateButtonData(string text, string className, string assemblyPath)
        {
            // The text serves as both the button's internal name and its label. The class name is
            // prefixed with this namespace, so "ShowHelpCommand" becomes
            // Ixletro.Client.BootLoader.Revit.ShowHelpCommand. Every button gets the same
            // contextual help URL.
            var data = new PushButtonData(text, text, assemblyPath, string.Format("Ixletro.Client.BootLoader.Revit.{0}", className));
            data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, HelpUrl));
            return data;
        }
    }
}
