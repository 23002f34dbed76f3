/*
 * Names which side of the connection the code runs on: the client app or the plugin.
 */
namespace Ixletro.Client.BootLoader.Core.Communication
{
    public enum CommunicationRole
    {
        ClientApp,
        Plugin
    }
}
