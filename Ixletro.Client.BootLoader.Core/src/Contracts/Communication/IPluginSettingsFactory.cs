namespace Ixletro.Client.BootLoader.Core.Contracts.Communication
{
    using Ixletro.Core.Domain;

    public interface IPluginSettingsFactory
    {
        /// <summary>
        /// CommandType.AutoCAD selects the AutoCAD contract types; every other value selects the Revit ones.
        /// </summary>
        CommandType Type { get; }
    }
}
