using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;

namespace Ixletro.Client.BootLoader.AutoCAD
{
	/// <summary>
	/// The 2016 release; its customization file is "RapidPad_2016.cuix".
	/// </summary>
	public class AutoCadVersionInfo : IAutoCadVersionInfo
	{
		public string Version => "2016";

		public bool SupportCui => true;

		public System.Type ConfigurationHandlerType => typeof(ConfigurationHandler);
	}
}
