/*
 * Writes status text exactly as given; callers add their own newlines.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts
{
    public interface IMessageWriter
    {
        void WriteMessage(string message);
    }
}
