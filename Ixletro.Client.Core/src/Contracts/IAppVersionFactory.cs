namespace Ixletro.Client.Core.Contracts
{
    public interface IAppVersionFactory
    {
        /// <summary>
        /// The version of the RapidPad client assemblies, e.g. "1.0.0.0".
        /// </summary>
        string Get();
    }
}
