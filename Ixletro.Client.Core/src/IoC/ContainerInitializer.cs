/*
 * Collects Autofac registrations through chained Include calls, each of which hands either this
 * wrapper or its raw builder to a delegate. Build then turns the builder into a container and
 * gives it to the shared RapidPadServiceLocator instance.
 */
namespace Ixletro.Client.Core.IoC
{
    using Autofac;

    public class ContainerInitializer
    {
        public ContainerBuilder Builder { get; }

        public ContainerInitializer()
        {
            this.Builder = new ContainerBuilder();
        }

        /// <summary>
        /// Lets a module run an Include on the builder it is given.
        /// </summary>
        public ContainerInitializer(ContainerBuilder builder)
        {
            this.Builder = builder;
        }

        public void Build()
        {
            var container = this.Builder.Build();
            RapidPadServiceLocator.Instance.InitializeContainer(container);
        }

        public ContainerInitializer Include(IocInitDelegate initDelegate)
        {
            // The delegate's return value becomes the chain's next target, so it may differ from
            // this.
            return initDelegate(this);
        }

        public ContainerInitializer Include(IocInitContainerDelegate initDelegate)
        {
            // The builder the delegate returns is ignored and chaining continues on this instance.
            initDelegate(this.Builder);
            return this;
        }
    }
}
