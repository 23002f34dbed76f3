/*
 * Locator contract: hand it a built Autofac container, then resolve from it.
 */
namespace Ixletro.Client.Core.IoC
{
    using Autofac;

    public interface IAutoFacServiceLocator
    {
        void InitializeContainer(IContainer container);

        T Resolve<T>();
    }
}
