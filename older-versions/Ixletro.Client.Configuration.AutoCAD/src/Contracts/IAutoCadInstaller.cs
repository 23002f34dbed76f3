/*
 * Contract for installing, uninstalling, and checking existing client installs on AutoCAD
 * instances.
 */
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Instance;

namespace Ixletro.Client.Configuration.AutoCAD.Contracts
{
    public interface IAutoCadInstaller
    {
        void Install(AutoCadInstance instance);
        void CheckForExistingInstallations(IList<AutoCadInstance> instances);
        void Uninstall(AutoCadInstance instance);
    }
}
