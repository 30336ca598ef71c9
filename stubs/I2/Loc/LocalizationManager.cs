// Stand-in for I2 Localization's LocalizationManager (outside code that can't be had): the terms and
// languages come from the language source that ships with the game, Resources/I2Languages.
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static List<string> languages;
		static JSONNode terms;
		static string currentLanguage;

		static void LoadSource()
		{
			if (languages != null)
				return;
			languages = new List<string>();
			TextAsset source = Resources.Load("I2Languages") as TextAsset;
			JSONNode data = JSON.Parse(source.text);
			foreach (JSONNode language in data["languages"].AsArray)
				languages.Add(language.Value);
			terms = data["terms"];
			currentLanguage = languages[0];
		}

		public static string CurrentLanguage
		{
			get { LoadSource(); return currentLanguage; }
			set
			{
				// A language the source lacks is ignored.
				if (!HasLanguage(value) || value == currentLanguage)
					return;
				currentLanguage = value;
				foreach (Localize localize in Object.FindObjectsOfType<Localize>())
					localize.OnLocalize();
			}
		}

		public static bool HasLanguage(string language)
		{
			LoadSource();
			return languages.Contains(language);
		}

		public static string GetTermTranslation(string term)
		{
			LoadSource();
			JSONNode translations = terms[term];
			if (translations == null)
				return null;
			return translations[languages.IndexOf(currentLanguage)].Value;
		}

		public static void Reset()
		{
			languages = null;
		}
	}
}
