namespace Ixletro.Client.Core.IoC
{
    using Autofac;

    /// <summary>
    /// Base of the project's Autofac modules.
    /// </summary>
    public abstract class BaseModule : Module
    {
    }
}
