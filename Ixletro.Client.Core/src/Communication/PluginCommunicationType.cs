namespace Ixletro.Client.Core.Communication
{
    /// <summary>
    /// The channel an add-in talks over: .NET Remoting IPC or WCF named pipes.
    /// </summary>
    public enum PluginCommunicationType
    {
        Ipc,
        Wcf
    }
}
