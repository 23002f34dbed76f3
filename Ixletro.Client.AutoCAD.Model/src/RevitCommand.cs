using Ixletro.Client.Core.Communication;
using Ixletro.Core.Domain;

using System;

namespace Ixletro.Client.AutoCAD.Model
{
    /// <summary>
    ///     Commando klasse voor Revit, dit commando kan gebruikt worden om de informatie die verzonden
    ///     moet worden naar Revit gemakkelijk te bundelen in een object.
    /// </summary>
    public class RevitCommand : IPluginCommand
    {
        /// <summary>
        ///     Het commando string voor Revit, indien deze niet null is dan wordt deze gebruikt te
        ///     bepalen welk commando moet worden gerund
        /// </summary>
        public String Command { get; set; }

        /// <summary>
        ///     De plugin specifiek commando te identificeren van de node
        /// </summary>
        public CommandType Type { get { return CommandType.Revit; } }
    }
}
