namespace Ixletro.Client.Core.IoC
{
    using Autofac;

    public class RapidPadContainerBuilder : ContainerBuilder
    {
        /// <summary>
        /// Builds the container and hands it to the service locator; call it once, after every
        /// module is registered.
        /// </summary>
        public void InitializeServiceLocator()
        {
            RapidPadServiceLocator.Instance.InitializeContainer(Build());
        }
    }
}
