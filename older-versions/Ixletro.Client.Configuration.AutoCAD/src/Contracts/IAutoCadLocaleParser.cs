/*
 * Contract that takes already-found instances and returns nothing, so any locale result is set on
 * them.
 */
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Instance;

namespace Ixletro.Client.Configuration.AutoCAD.Contracts
{
    public interface IAutoCadLocaleParser
    {
        void Parse(IList<AutoCadInstance> instances);
    }
}
