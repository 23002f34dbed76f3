/*
 * One AutoCAD release: its key, the single-character product id the parser matches, a display name
 * and whether installation is supported.
 */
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
