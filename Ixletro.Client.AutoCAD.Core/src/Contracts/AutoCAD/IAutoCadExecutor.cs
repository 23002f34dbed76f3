/*
 * Executor contract the command handler uses to run, cancel and check commands.
 */
namespace Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD
{
    public interface IAutoCadExecutor
    {
        void Execute(string command, bool echo = true);
        void CancelCurrentCommand();
        bool IsCommandInProgress();
    }
}
