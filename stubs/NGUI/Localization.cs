// Stand-in for the NGUI toolkit, not NGUI: localized texts read from the text files of Resources/Localization/.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization
{
	static Localization mInstance;

	/// <summary>Created on first use from the files beside the running program.</summary>
	static public Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization"));
			return mInstance;
		}
	}

	/// <summary>One asset a language, named after it, in alphabetical order.</summary>
	public TextAsset[] languages;

	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	/// <summary>Every file of the folder is a language: the file name without extension, lines "KEY = text".
	/// Starts in the language kept under PlayerPrefs "Language" when it is known, else in English or the first.</summary>
	Localization (string folder)
	{
		List<TextAsset> assets = new List<TextAsset>();
		if (Directory.Exists(folder))
		{
			string[] files = Directory.GetFiles(folder, "*.txt");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
				assets.Add(new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file)));
		}
		languages = assets.ToArray();

		string kept = PlayerPrefs.GetString("Language", null);
		string start = null;
		foreach (TextAsset asset in languages) if (asset.name == "English") start = asset.name;
		if (start == null && languages.Length > 0) start = languages[0].name;
		if (start != null) currentLanguage = start;
		currentLanguage = kept;
	}

	/// <summary>Name of the language in use, kept under PlayerPrefs "Language"; setting an unknown language is ignored.</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (languages == null) return;
			foreach (TextAsset asset in languages)
			{
				if (asset != null && asset.name == value)
				{
					mDictionary = Parse(asset.text);
					mLanguage = asset.name;
					PlayerPrefs.SetString("Language", mLanguage);
					return;
				}
			}
		}
	}

	/// <summary>The text of key in the current language, or the key itself when it is missing.</summary>
	public string Get (string key)
	{
		string val;
		if (key != null && mDictionary.TryGetValue(key, out val)) return val;
		return key;
	}

	/// <summary>"KEY = text" lines, split at the first '='; blank and "//" lines are skipped; "\n" is a newline.</summary>
	static Dictionary<string, string> Parse (string text)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		if (text == null) return dict;
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			string key = line.Substring(0, eq).Trim();
			string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			if (key.Length > 0) dict[key] = val;
		}
		return dict;
	}
}
