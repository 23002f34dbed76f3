/*
 * Named integer codes for languages, laid out like the Windows LANG_ primary language identifiers.
 * The class holds only constants: nothing here maps a code back to a name or checks that a code is
 * valid. The largest value is 0x61, so every code fits in one byte.
 */
namespace Ixletro.Client.Configuration.AutoCAD.Locale
{
    public static class LanguageConstants
    {
        /// <summary>
        /// LANG_NEUTRAL is 0, the same value an unset int field holds, so a zero code cannot be
        /// told apart from no language having been set.
        /// </summary>
        public const int LANG_NEUTRAL = 0x00;
        /// <summary>
        /// Entries are sorted by name, not by value. A missing number or a shared value therefore
        /// shows up only by checking the values themselves.
        /// </summary>
        public const int LANG_AFRIKAANS = 0x36;
        public const int LANG_ALBANIAN = 0x1C;
        public const int LANG_ARABIC = 0x01;
        public const int LANG_ARMENIAN = 0x2B;
        public const int LANG_ASSAMESE = 0x4D;
        public const int LANG_AZERI = 0x2C;
        public const int LANG_BASQUE = 0x2D;
        public const int LANG_BELARUSIAN = 0x23;
        public const int LANG_BENGALI = 0x45;
        public const int LANG_BULGARIAN = 0x02;
        public const int LANG_CATALAN = 0x03;
        public const int LANG_CHINESE = 0x04;
        /// <summary>
        /// Croatian and Serbian share 0x1A. A lookup from a code back to a name cannot choose
        /// between them, and a switch that uses both constants as case labels will not compile.
        /// </summary>
        public const int LANG_CROATIAN = 0x1A;
        public const int LANG_CZECH = 0x05;
        public const int LANG_DANISH = 0x06;
        public const int LANG_DUTCH = 0x13;
        public const int LANG_ENGLISH = 0x09;
        public const int LANG_ESTONIAN = 0x25;
        public const int LANG_FAEROESE = 0x38;
        public const int LANG_FARSI = 0x29;
        public const int LANG_FINNISH = 0x0b;
        public const int LANG_FRENCH = 0x0c;
        public const int LANG_GEORGIAN = 0x37;
        public const int LANG_GERMAN = 0x07;
        public const int LANG_GREEK = 0x08;
        public const int LANG_GUJARATI = 0x47;
        public const int LANG_HEBREW = 0x0d;
        public const int LANG_HINDI = 0x39;
        public const int LANG_HUNGARIAN = 0x0e;
        public const int LANG_ICELANDIC = 0x0f;
        public const int LANG_INDONESIAN = 0x21;
        public const int LANG_ITALIAN = 0x10;
        public const int LANG_JAPANESE = 0x11;
        public const int LANG_KANNADA = 0x4B;
        public const int LANG_KASHMIRI = 0x60;
        public const int LANG_KAZAK = 0x3F;
        public const int LANG_KONKANI = 0x57;
        public const int LANG_KOREAN = 0x12;
        public const int LANG_LATVIAN = 0x26;
        public const int LANG_LITHUANIAN = 0x27;
        public const int LANG_MACEDONIAN = 0x2F;
        public const int LANG_MALAY = 0x3E;
        public const int LANG_MALAYALAM = 0x4C;
        public const int LANG_MANIPURI = 0x58;
        public const int LANG_MARATHI = 0x4E;
        public const int LANG_NEPALI = 0x61;
        public const int LANG_NORWEGIAN = 0x14;
        public const int LANG_ORIYA = 0x48;
        public const int LANG_POLISH = 0x15;
        public const int LANG_PORTUGUESE = 0x16;
        public const int LANG_PUNJABI = 0x46;
        public const int LANG_ROMANIAN = 0x18;
        public const int LANG_RUSSIAN = 0x19;
        public const int LANG_SANSKRIT = 0x4F;
        public const int LANG_SERBIAN = 0x1A;
        public const int LANG_SINDHI = 0x59;
        public const int LANG_SLOVAK = 0x1B;
        public const int LANG_SLOVENIAN = 0x24;
        public const int LANG_SPANISH = 0x0a;
        public const int LANG_SWAHILI = 0x41;
        public const int LANG_SWEDISH = 0x1D;
        public const int LANG_TAMIL = 0x49;
        public const int LANG_TATAR = 0x44;
        public const int LANG_TELUGU = 0x4A;
        public const int LANG_THAI = 0x1E;
        public const int LANG_TURKISH = 0x1F;
        public const int LANG_UKRAINIAN = 0x22;
        public const int LANG_URDU = 0x20;
        public const int LANG_UZBEK = 0x43;
        public const int LANG_VIETNAMESE = 0x2A;
    }
}
