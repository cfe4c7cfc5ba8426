// Replacement for the SmartLocalization plug-in: texts by key from a language file, a resx XML
// in Resources (SmartLocalizationLanguage/Language.<culture>), for the system language when a
// file for it exists.
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
		public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
	}

	public class LanguageManager
	{
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LanguageManager();
					instance.ChangeLanguage(new SmartCultureInfo("en"));
				}
				return instance;
			}
		}

		static TextAsset File(string code) { return Resources.Load<TextAsset>("SmartLocalizationLanguage/Language." + code); }

		public SmartCultureInfo GetSupportedSystemLanguage()
		{
			string code = Application.systemLanguage == SystemLanguage.Japanese ? "ja" : "en";
			return File(code) != null ? new SmartCultureInfo(code) : null;
		}

		public void ChangeLanguage(SmartCultureInfo culture)
		{
			TextAsset file = File(culture.languageCode);
			if (file == null) return;
			texts = new Dictionary<string, string>();
			foreach (XElement data in XDocument.Parse(file.text).Root.Elements("data"))
				texts[(string)data.Attribute("name")] = (string)data.Element("value");
		}

		/// <summary>Null for a key the language file lacks.</summary>
		public string GetTextValue(string key)
		{
			string value;
			return texts.TryGetValue(key, out value) ? value : null;
		}
	}
}
