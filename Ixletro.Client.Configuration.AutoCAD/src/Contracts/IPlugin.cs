/*
 * Declares what a plugin target reports: display name, command type, and whether it is supported
 * and installed.
 */
using Ixletro.Core.Domain;

namespace Ixletro.Client.Configuration.AutoCAD.Contracts
{
    public interface IPlugin
    {
        string DisplayName { get; }
        CommandType Type { get; }
        bool Supported { get; }
        bool Installed { get; }
    }
}
