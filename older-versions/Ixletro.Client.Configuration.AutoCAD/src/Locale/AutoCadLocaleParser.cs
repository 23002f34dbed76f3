/*
 * Gives each AutoCAD instance a locale taken from the language code at the end of its registry
 * key. The known locales are built once, by reflection over the public static fields of
 * LanguageConstants, together with an Unknown default whose code is 0. Any key that cannot be
 * parsed or matched gets that default.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Instance;

namespace Ixletro.Client.Configuration.AutoCAD.Locale
{
    public class AutoCadLocaleParser : IAutoCadLocaleParser
    {
        private AutoCadLocale _defaultLocale;
        private IList<AutoCadLocale> _locales;

        private IList<AutoCadLocale> GetLocales()
        {
            if (_locales != null)
            {
                return _locales;
            }

            _defaultLocale = new AutoCadLocale();
            _defaultLocale.Code = 0;
            _defaultLocale.Name = "Unknown";

            var fields = typeof(LanguageConstants).GetFields(BindingFlags.Public | BindingFlags.Static);
            _locales = new List<AutoCadLocale>();

            foreach (var fieldInfo in fields)
            {
                // GetRawConstantValue works only on const fields, and the cast needs int values,
                // so every public static field of LanguageConstants must be an int constant.
                _locales.Add(new AutoCadLocale()
                             {
                                 Name = fieldInfo.Name,
                                 Code = (int)fieldInfo.GetRawConstantValue()
                             });
            }

            return _locales;
        }


        public void Parse(IList<AutoCadInstance> instances)
        {
            // Must run before FindLocale because it also creates _defaultLocale, which FindLocale
            // assigns on every fallback path.
            GetLocales();

            foreach (var instance in instances)
            {
                FindLocale(instance);
            }
        }

        private void FindLocale(AutoCadInstance instance)
        {
            // Takes the text after the first colon, so "ACAD-7001:409" gives "409". Without a
            // colon IndexOf returns -1 and the whole key is used.
            string localeCode = instance.RegistryKey.Substring(instance.RegistryKey.IndexOf(":", StringComparison.InvariantCultureIgnoreCase) + 1);
            if (localeCode.Length < 3)
            {
                instance.Locale = _defaultLocale;
                return;
            }

            int languageCode;
            // Only the last two characters are parsed, as hex, e.g. "409" yields "09", which is 9,
            // and "411" yields 0x11.
            if (!int.TryParse(localeCode.Substring(localeCode.Length - 2), System.Globalization.NumberStyles.HexNumber, null, out languageCode))
            {
                instance.Locale = _defaultLocale;
                return;
            }


            AutoCadLocale found = null;
            // The loop does not break, so if several constants share a code, the last one in field
            // order wins.
            foreach (var knownLocale in GetLocales())
            {
                if (knownLocale.Code == languageCode)
                {
                    found = knownLocale;
                }
            }

            if (found == null)
            {
                instance.Locale = _defaultLocale;
                return;
            }

            instance.Locale = found;
        }
    }
}
