/*
 * Marshals callbacks onto a thread context that Initialize sets up; Dispose releases it.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts
{
    using System;
    using System.Threading;

    public interface ISynchronization : IDisposable
    {
        void Invoke(SendOrPostCallback sendOrPostDelegate, object state);

        void Initialize();
    }
}
