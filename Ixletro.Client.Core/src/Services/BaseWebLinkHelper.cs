namespace Ixletro.Client.Core.Services
{
    using System;
    using System.Diagnostics;
    using Contracts.Services;

    /// <summary>
    /// Opens the site's pages with the desktop's default browser.
    /// </summary>
    public class BaseWebLinkHelper : IWebLinkHelper
    {
        private readonly IWebsiteDomainFactory _websiteDomainFactory;

        public BaseWebLinkHelper(IWebsiteDomainFactory websiteDomainFactory)
        {
            _websiteDomainFactory = websiteDomainFactory;
        }

        public void Open(WebLinkTypes type)
        {
            // Mono hands a bare URL to no opener, so there the desktop's opener is started by name.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", GetUrl(type));
            else
                Process.Start(GetUrl(type));
        }

        public string GetUrl(WebLinkTypes type)
        {
            switch (type)
            {
                case WebLinkTypes.Help:
                    return _websiteDomainFactory.GetDomain() + "/RapidPad/Help";
                case WebLinkTypes.Support:
                    return _websiteDomainFactory.GetDomain() + "/RapidPad/Support";
                case WebLinkTypes.AutoCad:
                    return _websiteDomainFactory.GetDomain() + "/RapidPad/AutoCAD";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }
    }
}
