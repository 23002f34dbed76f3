using System.Windows.Forms;
using Ixletro.Client.Setup.Installer.Bootstrapper.Properties;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Forms
{
    public partial class frmLicense : Form
    {
        public frmLicense()
        {
            InitializeComponent();

            // The designer sets Text to empty, so this is normally 0 and the whole loaded policy
            // gets recolored.
            var originalTextLength = licenseText.TextLength;

            // Go to the RTF rather than the plain text
            licenseText.Rtf = Resources.UsePolicy;

            // Only color the new part to avoid the flickering and the focus change.
            licenseText.SelectionStart = originalTextLength;
            licenseText.SelectionLength = Resources.UsePolicy.Length;
            licenseText.SelectionColor = System.Drawing.Color.Black;
            // Collapse the selection to the start so no text stays highlighted.
            licenseText.SelectionStart = 0;
            licenseText.SelectionLength = 0;
        }
    }
}
