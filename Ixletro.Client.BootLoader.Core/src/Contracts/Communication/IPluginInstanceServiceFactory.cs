/*
 * Creates the instance service and returns its id, release handle and port.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.Communication
{
    using Core.Communication;

    public interface IPluginInstanceServiceFactory
    {
        PluginInstanceState CreateService();
    }
}
