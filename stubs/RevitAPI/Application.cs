// Stand-in for Revit's API: the host application, which keeps its journal and its ribbon, and a
// document of it.
namespace Autodesk.Revit.ApplicationServices
{
    using System.Collections.Generic;
    using UI;

    public class Application
    {
        /// <summary>
        /// The comments written to the session journal, in order.
        /// </summary>
        public List<string> JournalComments { get; } = new List<string>();

        /// <summary>
        /// The host's ribbon: the panels created through any UI application over this application.
        /// </summary>
        public List<RibbonPanel> RibbonPanels { get; } = new List<RibbonPanel>();

        public void WriteJournalComment(string comment, bool flag)
        {
            JournalComments.Add(comment);
        }
    }
}

namespace Autodesk.Revit.DB
{
    using ApplicationServices;

    public class Document
    {
        public Document(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
    }

    public class ElementSet
    {
    }
}
