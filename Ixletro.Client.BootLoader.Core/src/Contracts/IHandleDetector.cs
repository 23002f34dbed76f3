/*
 * Gives the main window handle; IntPtr.Zero makes the resolver postpone registration.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts
{
    using System;

    public interface IHandleDetector
    {
        IntPtr GetHandle();
    }
}
