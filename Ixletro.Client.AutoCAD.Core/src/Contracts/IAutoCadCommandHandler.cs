using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Core.Contracts.Commands;

namespace Ixletro.Client.AutoCAD.Core.Contracts
{
    /// <summary>
    /// Queues the companion app's commands for the drawing program's command line.
    /// </summary>
    public interface IAutoCadCommandHandler : ICommandHandler<AutoCadCommand>
    {
    }
}
