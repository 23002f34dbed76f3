/*
 * Shows a user control by its type and can run an action on it.
 */
using System;
using System.Windows.Forms;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Contracts
{
    public interface IViewManager
    {
        void Show<TUserControl>(Action<TUserControl> action = null)
            where TUserControl : UserControl;
    }
}
