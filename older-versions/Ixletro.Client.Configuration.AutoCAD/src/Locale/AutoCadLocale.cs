/*
 * Holds one language entry, its constant name and numeric code, as matched by AutoCadLocaleParser.
 */
namespace Ixletro.Client.Configuration.AutoCAD.Locale
{
    public class AutoCadLocale
    {
        public string Name { get; set; }

        public string FriendlyName
        {
            get { return string.Empty; }
        }

        public int Code { get; set; }
    }
}
