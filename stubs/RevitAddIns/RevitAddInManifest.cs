// Stand-in for Revit's add-in utility (Autodesk.RevitAddIns): an add-in manifest, saved as the
// XML file that Revit reads from an add-in folder.
namespace Autodesk.RevitAddIns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class RevitAddInApplication
    {
        private readonly string _name;
        private readonly string _assembly;
        private readonly Guid _addInId;
        private readonly string _fullClassName;
        private readonly string _vendorId;

        public RevitAddInApplication(string name, string assembly, Guid addInId, string fullClassName, string vendorId)
        {
            _name = name;
            _assembly = assembly;
            _addInId = addInId;
            _fullClassName = fullClassName;
            _vendorId = vendorId;
        }

        internal XElement ToXml()
        {
            return new XElement("AddIn", new XAttribute("Type", "Application"),
                new XElement("Name", _name),
                new XElement("Assembly", _assembly),
                new XElement("AddInId", _addInId.ToString().ToUpperInvariant()),
                new XElement("FullClassName", _fullClassName),
                new XElement("VendorId", _vendorId));
        }
    }

    public class RevitAddInManifest
    {
        public List<RevitAddInApplication> AddInApplications { get; } = new List<RevitAddInApplication>();

        /// <summary>
        /// Writes the whole manifest, replacing any file already at the path.
        /// </summary>
        public void SaveAs(string path)
        {
            new XDocument(new XElement("RevitAddIns", AddInApplications.Select(a => a.ToXml()))).Save(path);
        }
    }
}
