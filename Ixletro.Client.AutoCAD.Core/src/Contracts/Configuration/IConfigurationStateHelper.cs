/*
 * Contract for the stored CUI setup version and its folder.
 */
namespace Ixletro.Client.AutoCAD.Core.Contracts.Configuration
{
    public interface IConfigurationStateHelper
    {
        bool HasCurrent();
        void SaveCurrentVersion();
        string GetStatePath();
    }
}
