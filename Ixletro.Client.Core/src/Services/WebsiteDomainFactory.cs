namespace Ixletro.Client.Core.Services
{
    using System;
    using Contracts.Services;

    public class WebsiteDomainFactory : IWebsiteDomainFactory
    {
        public const string DefaultDomain = "http://www.rapidpad-vendor.example";

        /// <summary>
        /// Environment variable that points the client at another site, e.g. a local test server.
        /// </summary>
        public const string DomainSetting = "RAPIDPAD_WEBSITE_DOMAIN";

        public string GetDomain()
        {
            var domain = Environment.GetEnvironmentVariable(DomainSetting);
            return string.IsNullOrEmpty(domain) ? DefaultDomain : domain.TrimEnd('/');
        }
    }
}
