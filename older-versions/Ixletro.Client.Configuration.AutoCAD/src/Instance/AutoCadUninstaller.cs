/*
 * Removes the client from every AutoCAD instance that has it. UninstallAll parses the instances
 * and lets the installer mark which ones already carry the client subkey. It then calls Uninstall
 * only for those, since Uninstall returns early on unmarked instances.
 */
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Logging;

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

            _autoCadInstaller.CheckForExistingInstallations(instances);

            foreach (var instance in instances)
            {
                if (instance.ClientAlreadyInstalled)
                {
                    _autoCadInstaller.Uninstall(instance);
                }
            }


        }
    }
}
