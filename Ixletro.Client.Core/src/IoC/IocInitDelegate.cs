/*
 * The two delegate shapes Include accepts: one edits the raw builder, the other the whole
 * initializer.
 */
namespace Ixletro.Client.Core.IoC
{
    using Autofac;

    public delegate ContainerBuilder IocInitContainerDelegate(ContainerBuilder builder);

    public delegate ContainerInitializer IocInitDelegate(ContainerInitializer initializer);
}
