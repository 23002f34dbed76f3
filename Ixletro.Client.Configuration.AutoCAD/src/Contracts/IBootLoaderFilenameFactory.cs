/*
 * Declares choosing a boot-loader file name for an AutoCAD instance.
 */
using Ixletro.Client.Configuration.AutoCAD.Instance;

namespace Ixletro.Client.Configuration.AutoCAD.Contracts
{
    public interface IBootLoaderFilenameFactory
    {
        string GetFilename(AutoCadInstance instance);
    }
}
