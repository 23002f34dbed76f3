/*
 * Hosts this plugin instance's service; its port and id are available only after Initialize.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.Communication
{
    using System;

    public interface IInstanceServer : IDisposable
    {
        void Initialize();
        bool IsInitialized();
        int GetPortNumber();
        Guid GetInstanceId();
    }
}
