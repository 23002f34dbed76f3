/*
 * Shows a modal message box with an OK button, an information icon and a fixed caption.
 */
namespace Ixletro.Client.BootLoader.Core
{
	using System.Windows.Forms;
	using Contracts;

    public class UserNotificationHelper : IUserNotificationHelper
    {
        public void ShowMessageBox(string message)
        {
            MessageBox.Show(message, "RapidPad", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
