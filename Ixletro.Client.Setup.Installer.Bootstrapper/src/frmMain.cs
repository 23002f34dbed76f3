using System.Windows.Forms;

namespace Ixletro.Client.Setup.Installer.Bootstrapper
{
    /// <summary>
    /// The setup window: a header above the view that ViewManager swaps in.
    /// </summary>
    public partial class frmMain : Form
    {
        internal UserControl _currentUserControl;

        public frmMain()
        {
            InitializeComponent();
        }
    }
}
