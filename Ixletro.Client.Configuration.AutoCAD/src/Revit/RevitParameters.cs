/*
 * Command-line switches passed to the Revit helper process, one per operation.
 */
namespace Ixletro.Client.Configuration.AutoCAD.Revit
{
	public class RevitParameters
	{
		public const string GetInstances = "/getinstances";
		public const string Install = "/install";
		public const string Uninstall = "/uninstall";
	}
}
