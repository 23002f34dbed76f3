/*
 * Plain settable implementation of IPlugin that holds a display name, a command type and the
 * supported and installed flags.
 */
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Core.Domain;

namespace Ixletro.Client.Configuration.AutoCAD.Base
{
	public class BasePlugin : IPlugin
	{
		public string DisplayName { get; set; }
		public CommandType Type { get; set; }
		public bool Supported { get; set; }
		public bool Installed { get; set; }
	}
}
