/*
 * Shows a message to the user, for example when the client app is not running.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts
{
    public interface IUserNotificationHelper
    {
        void ShowMessageBox(string message);
    }
}
