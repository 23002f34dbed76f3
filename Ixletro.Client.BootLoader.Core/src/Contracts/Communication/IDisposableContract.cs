/*
 * Pairs a contract object with disposal of whatever backs it.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.Communication
{
    using System;

    public interface IDisposableContract<out TContract> : IDisposable
    {
        TContract Contract { get; }
    }
}
