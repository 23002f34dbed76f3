using System;
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;

namespace Ixletro.Client.BootLoader.AutoCAD
{
	/// <summary>
	/// Interface that can be used to get some basic info about the current AutoCAD instance.
	/// </summary>
	public class AutoCadVersionInfo : IAutoCadVersionInfo
	{
		/// <summary>
		/// Returns the version of AutoCAD.
		/// </summary>
		public string Version { get { return "2011"; } }

		/// <summary>
		/// Indicates whether the cui-persistence can be used for this autocad version.
		/// </summary>
		public bool SupportCui { get { return false;}}

		/// <summary>
		/// The configuration handler type which should be used for reading and writing the configuration
		/// </summary>
		public Type ConfigurationHandlerType { get { return null; } }
	}
}
