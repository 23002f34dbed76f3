/*
 * Contract that produces a file name string for a given AutoCAD instance.
 */
using Ixletro.Client.Configuration.AutoCAD.Instance;

namespace Ixletro.Client.Configuration.AutoCAD.Contracts
{
    public interface IBootLoaderFilenameFactory
    {
        string GetFilename(AutoCadInstance instance);
    }
}
