namespace HoveyTech.Framework.IoC
{
    /// <summary>
    /// Resolves a service from the process's container.
    /// </summary>
    public interface IServiceLocator
    {
        T Resolve<T>();
    }
}
