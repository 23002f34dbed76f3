/*
 * Remote interface of a plugin instance: a heartbeat check and execution of an AutoCadCommand.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.RemoteObjects
{
    using Client.AutoCAD.Model;

    public interface IAutoCadPluginInstance
    {
        string Heartbeat();
        void Execute(AutoCadCommand command);
    }
}
