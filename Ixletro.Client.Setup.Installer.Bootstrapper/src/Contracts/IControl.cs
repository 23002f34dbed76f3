using System;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Contracts
{
    /// <summary>
    /// A setup step reports that it has finished or failed through these events.
    /// </summary>
    public interface IControl
    {
        event EventHandler NextStep;
        event EventHandler ErrorOccurred;
    }
}
