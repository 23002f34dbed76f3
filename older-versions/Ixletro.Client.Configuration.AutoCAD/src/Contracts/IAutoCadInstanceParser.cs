/*
 * Contract that finds AutoCAD instances and returns them as a list.
 */
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Instance;

namespace Ixletro.Client.Configuration.AutoCAD.Contracts
{
    public interface IAutoCadInstanceParser
    {
        IList<AutoCadInstance> Parse();
    }
}
