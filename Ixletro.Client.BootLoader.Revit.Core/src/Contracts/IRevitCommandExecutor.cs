/*
 * Declares the single operation through which a RevitCommand reaches an executor.
 */
using Ixletro.Client.AutoCAD.Model;

namespace Ixletro.Client.BootLoader.Revit.Core.Contracts {

    public interface IRevitCommandExecutor {
        void QueueCommand(RevitCommand command);
    }

}
