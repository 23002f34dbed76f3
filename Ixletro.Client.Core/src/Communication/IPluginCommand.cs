namespace Ixletro.Client.Core.Communication
{
    /// <summary>
    /// A command the companion app sends to an add-in.
    /// </summary>
    public interface IPluginCommand
    {
    }
}
