/*
 * Container module that registers ApplicationFactory and AddinPanelFactory with a new instance per
 * resolve. ApplicationFactory still shares its Application through a static field.
 */
namespace Ixletro.Client.BootLoader.Revit
{
    using Autofac;

    using Ixletro.Client.Core.IoC;

    public class RevitModule : BaseModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<ApplicationFactory>().InstancePerDependency();
            builder.RegisterType<AddinPanelFactory>().InstancePerDependency();

        }
    }
}
