/*
 * Describes one AutoCAD release: its version key, the product id character matched in registry key
 * names, a display name and whether the client supports it. ProductId can be set only through the
 * constructor.
 */
using System;


namespace Ixletro.Client.Configuration.AutoCAD.Version
{
    public class AutoCadVersion
    {
        public VersionKey Key { get; set; }
        public string ProductId { get; private set; }
        public string DisplayName { get; set; }
        public bool Supported { get; set; }

        public AutoCadVersion(VersionKey key, string productId, string displayName, bool supported)
        {
            Key = key;
            ProductId = productId;
            DisplayName = displayName;
            Supported = supported;
        }
    }
}
