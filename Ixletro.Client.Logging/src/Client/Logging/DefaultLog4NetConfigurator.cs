/*
 * Applies an embedded XML log4net configuration at most once per process, tracked by a static
 * flag.
 */
using System.Xml;
using log4net.Config;
using Ixletro.Client.Logging.Contracts;
using Ixletro.Client.Logging.Properties;

namespace Ixletro.Client.Logging
{
	public class DefaultLog4NetConfigurator : ILog4NetConfigurator
	{
		private static bool _isConfigured;

		public void Configure()
		{
			if (!_isConfigured)
			{
				var doc = new XmlDocument();
				doc.LoadXml(Resources.DefaultLog4NetConfiguration);
				XmlConfigurator.Configure(doc.DocumentElement);

				// The flag is set only after configuration succeeds, so a failed parse leaves
				// later calls free to retry.
				_isConfigured = true;
			}
		}
	}
}
