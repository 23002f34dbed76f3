/*
 * Defines the single hook that sets up log4net before any loggers are fetched.
 */
namespace Ixletro.Client.Logging.Contracts
{
	public interface ILog4NetConfigurator
	{
		void Configure();
	}
}
