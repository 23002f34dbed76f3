namespace Ixletro.Client.BootLoader.Core.ErrorHandling
{
	/// <summary>
	/// Runs host-facing work so that a failure is logged under the given name instead of reaching
	/// the host.
	/// </summary>
	public interface IErrorHandler
	{
		void Execute(string name, Action action);
	}
}
