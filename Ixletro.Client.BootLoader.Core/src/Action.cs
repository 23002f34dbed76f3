/*
 * Parameterless delegate types: one returns nothing, the other returns a covariant T.
 */
namespace Ixletro.Client.BootLoader.Core
{
	public delegate void Action();
	public delegate T Func<out T>();
}
