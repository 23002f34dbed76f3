/*
 * Configuration step, started last when the plugin instance initializes.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts
{
    public interface IConfigurationController
    {
        void Initialize();
    }
}
