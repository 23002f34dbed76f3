namespace Ixletro.Client.Core.Contracts
{
    public interface IProgramFilesConfigurationFactory
    {
        /// <summary>
        /// The folder RapidPad is installed in.
        /// </summary>
        string GetPath();

        bool IsOperationSystem64Bit();
    }
}
