/*
 * Declares a parameterless covariant delegate that returns a value, used to defer building log
 * messages.
 */
namespace Ixletro.Client.Logging
{
	public delegate T Func<out T>();
}
