/*
 * Reports the fixed host version "2017", that CUI customization is supported, and
 * ConfigurationHandler as the type handling configuration.
 */
using Ixletro.Client.AutoCAD.Core.Contracts.Configuration;

namespace Ixletro.Client.BootLoader.AutoCAD
{
	public class AutoCadVersionInfo : IAutoCadVersionInfo
	{
		#region IAutoCadVersionInfo Members

		public string Version => "2017";

        public bool SupportCui => true;

		public System.Type ConfigurationHandlerType => typeof(ConfigurationHandler);

		#endregion
	}
}
