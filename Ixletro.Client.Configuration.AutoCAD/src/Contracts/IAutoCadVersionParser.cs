/*
 * Declares filling in version details for each instance of a given list.
 */
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Instance;

namespace Ixletro.Client.Configuration.AutoCAD.Contracts
{
    public interface IAutoCadVersionParser
    {
        void Parse(IList<AutoCadInstance> instances);
    }
}
