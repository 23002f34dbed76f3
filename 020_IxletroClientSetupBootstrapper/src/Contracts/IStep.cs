using System.ComponentModel;
using System.IO;

namespace Ixletro.Client.Setup.Bootstrapper.Contracts
{
    public delegate void StatusChangedEventHandler(string message);

    public interface IStep
    {
        event StatusChangedEventHandler StatusChanged;
        event ProgressChangedEventHandler ProgressChangedEvent;
        event ErrorEventHandler ErrorOccuredEvent;

        /// <summary>
        /// Return false to stop the sequence. Raise ErrorOccuredEvent first so the runner has a
        /// message.
        /// </summary>
        bool Run();
    }
}
