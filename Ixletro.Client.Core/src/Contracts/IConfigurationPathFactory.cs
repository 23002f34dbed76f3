namespace Ixletro.Client.Core.Contracts
{
    public interface IConfigurationPathFactory
    {
        /// <summary>
        /// The user's own RapidPad folder.
        /// </summary>
        string GetUserConfigurationPath();

        /// <summary>
        /// The RapidPad folder shared by every user of the machine.
        /// </summary>
        string GetSystemConfigurationPath();
    }
}
