/*
 * Locale name and numeric code; FriendlyName is always empty.
 */
namespace Ixletro.Client.Configuration.AutoCAD.Locale
{
	public class AutoCadLocale
	{
		public string Name { get; set; }

		public string FriendlyName => string.Empty;

		public int Code { get; set; }
	}
}
