/*
 * Builds the single list of plugins offered by setup: the AutoCAD instances from the parser, with
 * their installed state refreshed, followed by the Revit instances reported by the Revit helper
 * process.
 */
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Revit;

namespace Ixletro.Client.Configuration.AutoCAD
{
	public class BootLoaderInstaller
	{
		private readonly RevitInstallationHandler _revitInstallationHandler;
		private readonly IAutoCadInstanceParser _autoCadInstanceParser;
		private readonly IAutoCadInstaller _autoCadInstaller;

		public BootLoaderInstaller(RevitInstallationHandler revitInstallationHandler, IAutoCadInstanceParser autoCadInstanceParser, IAutoCadInstaller autoCadInstaller)
		{
			_revitInstallationHandler = revitInstallationHandler;
			_autoCadInstanceParser = autoCadInstanceParser;
			_autoCadInstaller = autoCadInstaller;
		}

		public IList<IPlugin> GetPlugins()
		{
			var autoCadInstances = _autoCadInstanceParser.Parse();
			// Installed reads ClientAlreadyInstalled, which only this check sets.
			_autoCadInstaller.CheckForExistingInstallations(autoCadInstances);
			var revitInstances = _revitInstallationHandler.GetRevitInstances();

			// AutoCAD entries come first and Revit entries second, each group in the order its
			// source returned it.
			var plugins = new List<IPlugin>();

			foreach (var autoCadInstance in autoCadInstances)
			{
				plugins.Add(autoCadInstance);
			}

			foreach (var revitInstance in revitInstances.Items)
			{
				plugins.Add(revitInstance);
			}

			return plugins;
		}
	}
}
