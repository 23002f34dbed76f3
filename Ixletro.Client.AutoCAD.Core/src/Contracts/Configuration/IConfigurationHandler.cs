/*
 * CUI setup, creation, registration and removal, plus help filename setup whose deferral flag
 * defaults to true.
 */
namespace Ixletro.Client.AutoCAD.Core.Contracts.Configuration
{
    public interface IConfigurationHandler
    {
        void SetupCui();
        void CreateCui();
        void UnRegisterCui();
        void DeleteCui();
        void RegisterCui();
        void SetupHelpFilenames(bool deferWhenCommandPromptReady = true);
    }
}
