namespace Ixletro.Client.Logging
{
	/// <summary>
	/// A logger named after T, so its lines show which class wrote them.
	/// </summary>
	public interface ILogger<T> : ILogger
	{
	}
}
