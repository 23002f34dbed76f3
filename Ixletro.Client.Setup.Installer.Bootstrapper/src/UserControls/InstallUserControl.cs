/*
 * Sets its label once, in the constructor, from the state that initialization stored. The install
 * button hands off to the shared install handler, and the use-policy link opens the license form
 * as a modal dialog over this control.
 */
using System;
using System.Windows.Forms;
using Ixletro.Client.Setup.Installer.Bootstrapper.Forms;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime;
using Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Initialization;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.UserControls
{
    /// <summary>
    /// Names the supported apps that initialization found and starts the install.
    /// </summary>
    public partial class InstallUserControl : UserControl
    {
        private readonly InstallHandler _installHandler;

        public InstallUserControl(InitializationStateHelper initializationStateHelper, InstallHandler installHandler)
        {
            _installHandler = installHandler;
            InitializeComponent();

            // Runs after InitializeComponent, which creates lblSupportedApps. The text is read
            // only here, so the label does not follow later changes to the initialization state.
            lblSupportedApps.Text = initializationStateHelper.Get().SupportedAutodeskApps;
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            _installHandler.StartInstall();
        }

        private void lnkUsePolicy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The using block disposes the form after the modal dialog closes, since ShowDialog
            // does not dispose it.
            using (var license = new frmLicense())
            {
                license.ShowDialog(this);
            }
        }
    }
}
