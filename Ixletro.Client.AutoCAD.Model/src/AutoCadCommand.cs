using System;
using Ixletro.Client.Core.Communication;
using Ixletro.Core.Domain;

namespace Ixletro.Client.AutoCAD.Model
{
    /// <summary>
    /// Marked serializable so the command can be serialized as a whole; Type is computed and has no
    /// setter, so it always reports AutoCAD rather than storing a value.
    /// </summary>
    [Serializable]
    public class AutoCadCommand : IPluginCommand
    {
        /// <summary>
        ///     Het commando string dat naar het programma moet verzonden worden.
        /// </summary>
        public string Command { get; set; }
        
        /// <summary>
        ///     Boolean die bepaalt of al de commando's moeten worden verwijderd.
        /// </summary>
        public bool ClearCurrentCommand { get; set; }

        /// <summary>
        ///     Het type van het commando.
        /// </summary>
        public CommandType Type { get { return CommandType.AutoCAD; } }
    }
}
