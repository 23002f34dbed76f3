/*
 * Serialized shape of the CUI state file, holding one Version string.
 */
using System;
using Newtonsoft.Json;

namespace Ixletro.Client.AutoCAD.Core.Configuration
{
    public class CuiVersionFile
    {
        public string Version { get; set; }
    }
}
