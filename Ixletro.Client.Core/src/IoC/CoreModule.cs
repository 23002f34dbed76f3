namespace Ixletro.Client.Core.IoC
{
    using Autofac;

    /// <summary>
    /// Module form of CoreIocInitializer: registers the same services.
    /// </summary>
    public class CoreModule : BaseModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            CoreIocInitializer.Include(new ContainerInitializer(builder));
        }
    }
}
