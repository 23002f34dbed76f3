/*
 * Removes the client from every detected AutoCAD installation. It discovers all instances, asks
 * the installer to check which already have the client, then uninstalls only those.
 */
using Ixletro.Client.Configuration.AutoCAD.Contracts;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
    public class AutoCadUninstaller
    {
        private readonly IAutoCadInstanceParser _autoCadInstanceParser;
        private readonly IAutoCadInstaller _autoCadInstaller;

        public AutoCadUninstaller(IAutoCadInstanceParser autoCadInstanceParser, IAutoCadInstaller autoCadInstaller)
        {
            _autoCadInstanceParser = autoCadInstanceParser;
            _autoCadInstaller = autoCadInstaller;
        }

        public void UninstallAll()
        {
            var instances = _autoCadInstanceParser.Parse();
            // Must run before the loop. ClientAlreadyInstalled is false on construction and
            // nothing in this class sets it, so without this call no instance would be
            // uninstalled.
            _autoCadInstaller.CheckForExistingInstallations(instances);
            foreach (var autoCadInstance in instances)
            {
                if(autoCadInstance.ClientAlreadyInstalled)
                    _autoCadInstaller.Uninstall(autoCadInstance);
            }
        }
    }
}
