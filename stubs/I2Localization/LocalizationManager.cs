// Stand-in for I2 Localization's LocalizationManager (I2.Loc): languages and terms come from
// src/Resources/I2Languages.txt (header "Term<TAB>language...", then a term and its texts per line),
// found upward from the program's folder; the chosen language is kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		const string PrefsKey = "I2 Language";
		static List<string> languages;
		static Dictionary<string, string[]> terms;

		static void Load()
		{
			if (terms != null) return;
			languages = new List<string>();
			terms = new Dictionary<string, string[]>();
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string path = Path.Combine(d.FullName, "src", "Resources", "I2Languages.txt");
				if (!File.Exists(path)) continue;
				string[] lines = File.ReadAllLines(path).Where(l => l.Trim() != "").ToArray();
				languages.AddRange(lines[0].Split('\t').Skip(1));
				foreach (string line in lines.Skip(1))
				{
					string[] cols = line.Split('\t');
					terms[cols[0]] = cols.Skip(1).ToArray();
				}
				return;
			}
			Debug.LogError("I2Languages.txt not found");
		}

		public static List<string> GetAllLanguages()
		{
			Load();
			return new List<string>(languages);
		}

		public static string CurrentLanguage
		{
			get
			{
				Load();
				string saved = PlayerPrefs.GetString(PrefsKey, "");
				return languages.Contains(saved) ? saved : languages.FirstOrDefault() ?? "";
			}
			set
			{
				if (!GetAllLanguages().Contains(value) || value == CurrentLanguage) return;
				PlayerPrefs.SetString(PrefsKey, value);
				foreach (Localize loc in Localize.Enabled.ToArray())
					if (loc) loc.OnLocalize(true);
			}
		}

		// The current language's text of the term, or null when the term or its text is missing.
		public static string GetTermTranslation(string Term)
		{
			Load();
			string[] texts;
			if (string.IsNullOrEmpty(Term) || !terms.TryGetValue(Term, out texts)) return null;
			int i = languages.IndexOf(CurrentLanguage);
			return i >= 0 && i < texts.Length && texts[i] != "" ? texts[i] : null;
		}
	}
}
