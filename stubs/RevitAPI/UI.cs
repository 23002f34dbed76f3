// Stand-in for Revit's UI API: the entry points the host calls in an add-in, and the host's side
// of them. The thread that creates the UIControlledApplication is the host's UI thread.
namespace Autodesk.Revit.UI
{
    using System;
    using System.Threading;
    using ApplicationServices;
    using DB;
    using Events;
    using UIFrameworkServices;

    public enum Result
    {
        Succeeded,
        Failed
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
    }

    public class UIControlledApplication
    {
        public UIControlledApplication()
        {
            CommandHandlerService.UiThread = Thread.CurrentThread;
        }

        public event EventHandler<ViewActivatedEventArgs> ViewActivated;

        /// <summary>
        /// Activates a view of the document, as the host does when the user opens one.
        /// </summary>
        public void ActivateView(Document document)
        {
            ViewActivated?.Invoke(this, new ViewActivatedEventArgs(document));
        }
    }

    public class UIApplication
    {
        public UIApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            var panel = new RibbonPanel(panelName);
            Application.RibbonPanels.Add(panel);
            return panel;
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    using System;
    using DB;

    public class ViewActivatedEventArgs : EventArgs
    {
        public ViewActivatedEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }
}
