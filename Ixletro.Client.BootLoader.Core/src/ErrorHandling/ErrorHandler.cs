/*
 * Runs an action, logging any exception under the given name instead of passing it on.
 */
namespace Ixletro.Client.BootLoader.Core.ErrorHandling
{
	using Client.Logging;

	public class ErrorHandler : IErrorHandler
	{
		private readonly ILogger _logger;

		public ErrorHandler(ILogger logger)
		{
			_logger = logger;
		}

		public void Execute(string name, Action action)
		{
			try
			{
				action();
			}
			catch (System.Exception ex)
			{
				// Nothing is rethrown, so callers keep whatever state the action set before it
				// failed.
				_logger.Error($"Exception occured inside {name}", ex);
			}
		}
	}
}
