/*
 * Reports the version number of the assembly holding this class.
 */
namespace Ixletro.Client.Core.Configuration
{
    using Contracts;

    public class AppVersionFactory : IAppVersionFactory
    {
        public string Get()
        {
            return typeof(AppVersionFactory).Assembly.GetName().Version.ToString();
        }
    }
}
