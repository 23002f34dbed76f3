/*
 * Locates the Revit helper executable, which is expected in the same folder as the assembly
 * containing this code.
 */
using System.IO;
using System.Reflection;

namespace Ixletro.Client.Configuration.AutoCAD.Revit
{
	public class RevitProcessHelper
	{
		public const string ProcessFilename = "Ixletro.Client.Setup.Revit.exe";

		public string GetProcessFilename()
		{
			var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			return Path.Combine(directory, ProcessFilename);
		}
	}
}
