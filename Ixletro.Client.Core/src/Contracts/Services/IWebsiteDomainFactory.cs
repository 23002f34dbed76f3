namespace Ixletro.Client.Core.Contracts.Services
{
    public interface IWebsiteDomainFactory
    {
        /// <summary>
        /// The site's base address, without a trailing slash.
        /// </summary>
        string GetDomain();
    }
}
