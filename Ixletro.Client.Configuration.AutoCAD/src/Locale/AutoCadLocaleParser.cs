/*
 * Assigns a locale to each AutoCAD instance from the characters after the colon in its registry
 * key. These are matched against the public constants of LanguageConstants, each of which must
 * hold an int for the cast. Anything unmatched gets a shared locale with code 0 named Unknown.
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
				return _locales;

			_defaultLocale = new AutoCadLocale { Code = 0, Name = "Unknown" };
			var fields = typeof(LanguageConstants).GetFields(
				BindingFlags.Static | BindingFlags.Public);
			_locales = new List<AutoCadLocale>();
			foreach (FieldInfo fieldInfo in fields)
			{
				_locales.Add(new AutoCadLocale { Name = fieldInfo.Name, Code = (int)fieldInfo.GetRawConstantValue() });
			}
			return _locales;
		}

		public void Parse(IList<AutoCadInstance> instances)
		{
			// Must run first because FindLocale falls back to _defaultLocale, which only
			// GetLocales sets.
			GetLocales();

			foreach (var instance in instances)
			{
				FindLocale(instance);
			}
		}

		private void FindLocale(AutoCadInstance instance)
		{
			// Example: a key ending in :40C gives 40C, whose last two characters, 0C, parse as hex
			// 12. If there is no colon, IndexOf gives -1, so the whole key is used.
			var localeCode = instance.RegistryKey.Substring(instance.RegistryKey.IndexOf(":", StringComparison.InvariantCultureIgnoreCase) + 1);
			if (localeCode.Length < 3)
			{
				instance.Locale = _defaultLocale;
				return;
			}

			var numberCode = localeCode.Substring(localeCode.Length - 2);
			int languageCode;

			if (!int.TryParse(numberCode, System.Globalization.NumberStyles.HexNumber, null, out languageCode))
			{
				instance.Locale = _defaultLocale;
				return;
			}

			AutoCadLocale locale = null;
			foreach (var knownLocale in GetLocales())
			{
				// There is no break here: when several constants share a code, the last one wins.
				if (knownLocale.Code == languageCode)
					locale = knownLocale;
			}

			if (locale == null)
				instance.Locale = _defaultLocale;
			else
				instance.Locale = locale;
		}
	}
}
