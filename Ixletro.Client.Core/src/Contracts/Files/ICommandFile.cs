using System.Collections.Generic;

namespace Ixletro.Client.Core.Contracts.Files
{
    /// <summary>
    /// A JSON file that lists commands of one kind.
    /// </summary>
    public interface ICommandFile<TCommand>
    {
        IList<TCommand> Commands { get; set; }
    }
}
