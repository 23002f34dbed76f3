/*
 * Declares installing the client into AutoCAD instances, removing it, and checking a list of
 * instances for existing installations.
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
