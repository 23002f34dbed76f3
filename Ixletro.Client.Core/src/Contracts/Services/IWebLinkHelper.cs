namespace Ixletro.Client.Core.Contracts.Services
{
    public interface IWebLinkHelper
    {
        /// <summary>
        /// Opens the page of the given kind in the user's browser.
        /// </summary>
        void Open(WebLinkTypes type);
    }
}
