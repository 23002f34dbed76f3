using System.Windows.Forms;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.UserControls
{
    /// <summary>
    /// Shows the current step; ProgressHelper sets installText and installProgress.
    /// </summary>
    public partial class ProgressUserControl : UserControl
    {
        public ProgressUserControl()
        {
            InitializeComponent();
        }
    }
}
