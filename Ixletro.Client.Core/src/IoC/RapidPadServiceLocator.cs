namespace Ixletro.Client.Core.IoC
{
    using Autofac;

    /// <summary>
    /// The process's one locator: it resolves from the container it was last given.
    /// </summary>
    public class RapidPadServiceLocator : IAutoFacServiceLocator, HoveyTech.Framework.IoC.IServiceLocator
    {
        public static RapidPadServiceLocator Instance { get; } = new RapidPadServiceLocator();

        private IContainer _container;

        public void InitializeContainer(IContainer container)
        {
            _container = container;
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
