using System.ComponentModel;
using System.IO;

namespace Ixletro.Client.Setup.Bootstrapper.Contracts
{
    public delegate void StatusChangedEventHandler(string message);

    public interface IStep
    {
        event StatusChangedEventHandler StatusChanged;
        event ProgressChangedEventHandler ProgressChangedEvent;
        event ErrorEventHandler ErrorOccurredEvent;

        /// <summary>
        /// Return false to stop the sequence. Raise ErrorOccurredEvent first so the runner has a
        /// message.
        /// </summary>
        bool Run();
    }
}
