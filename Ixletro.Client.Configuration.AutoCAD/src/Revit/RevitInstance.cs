/*
 * IPlugin entry for one Revit installation, filled from the helper process's JSON; Type is fixed
 * to Revit.
 */
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Core.Domain;

namespace Ixletro.Client.Configuration.AutoCAD.Revit
{
	public class RevitInstance : IPlugin
	{
		public string DisplayName { get; set; }
		public CommandType Type => CommandType.Revit;
		public string InstallLocation { get; set; }
		public bool Supported { get; set; }

		public bool Installed { get; set; }
	}
}
