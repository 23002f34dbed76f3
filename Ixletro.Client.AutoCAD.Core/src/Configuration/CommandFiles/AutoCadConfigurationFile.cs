/*
 * Holds the AutoCAD command list under the generic ICommandFile contract, with AutoCadCommandItem
 * as its entry type.
 */
using System.Collections.Generic;
using Ixletro.Client.AutoCAD.Core.Actions;
using Ixletro.Client.Core.Contracts.Files;

namespace Ixletro.Client.Core.Configuration.CommandFiles
{
    /// <summary>
    /// Shape of AutoCadCommands.json, e.g. {"Commands":[{"Name":"About","Command":"rpAbout",...}]}.
    /// </summary>
    public class AutoCadConfigurationFile : ICommandFile<AutoCadCommandItem>
    {
        /// <summary>
        /// Null unless assigned or filled by deserialization.
        /// </summary>
        public IList<AutoCadCommandItem> Commands { get; set; }
    }
}
