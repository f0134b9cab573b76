// Stand-in for the NGUI plug-in: Localization, the key-to-text table read from a CSV language file.
// First row "KEY,Lang1,Lang2...", then one row per key; fields may be quoted ("a, ""b""" with line breaks inside).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] mLanguages = new string[0];
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string mLanguage;
	static bool mLoaded;

	/// Fired after the language changes.
	public static Action onLocalize;

	/// Loads the built-in "Localization" resource once, when nothing has been loaded yet.
	static void LoadDefault()
	{
		if (mLoaded) return;
		mLoaded = true;
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset != null) LoadCSV(asset.bytes, false);
	}

	public static string[] knownLanguages { get { LoadDefault(); return mLanguages; } }

	public static Dictionary<string, string[]> dictionary { get { LoadDefault(); return mDictionary; } }

	/// The selected column by name. A name not (yet) among the columns is kept, and reads the first column until a file brings it.
	public static string language
	{
		get
		{
			LoadDefault();
			if (string.IsNullOrEmpty(mLanguage)) mLanguage = mLanguages.Length > 0 ? mLanguages[0] : "English";
			return mLanguage;
		}
		set
		{
			LoadDefault();
			if (mLanguage == value) return;
			mLanguage = value;
			if (onLocalize != null) onLocalize();
		}
	}

	public static bool LoadCSV(TextAsset asset) { return asset != null && LoadCSV(asset.bytes, false); }
	public static bool LoadCSV(TextAsset asset, bool merge) { return asset != null && LoadCSV(asset.bytes, merge); }
	public static bool LoadCSV(byte[] bytes) { return LoadCSV(bytes, false); }

	/// Fills the table from CSV bytes (UTF-8). With merge, keys and languages are added to the loaded ones.
	public static bool LoadCSV(byte[] bytes, bool merge)
	{
		if (bytes == null) return false;
		mLoaded = true;
		List<List<string>> rows = ParseCSV(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
		if (rows.Count == 0 || rows[0].Count < 2) return false;

		List<string> header = rows[0];
		string[] oldLanguages = mLanguages;
		Dictionary<string, string[]> oldDict = mDictionary;
		List<string> langs = new List<string>();
		if (merge) langs.AddRange(oldLanguages);
		int[] column = new int[header.Count];
		for (int c = 1; c < header.Count; c++)
		{
			string name = header[c].Trim();
			int at = langs.IndexOf(name);
			if (at < 0) { langs.Add(name); at = langs.Count - 1; }
			column[c] = at;
		}

		Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
		if (merge)
			foreach (var kv in oldDict)
			{
				string[] v = new string[langs.Count];
				Array.Copy(kv.Value, v, Math.Min(kv.Value.Length, v.Length));
				dict[kv.Key] = v;
			}
		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
			string[] v;
			if (!dict.TryGetValue(row[0], out v)) { v = new string[langs.Count]; dict[row[0]] = v; }
			for (int c = 1; c < row.Count && c < header.Count; c++) v[column[c]] = row[c];
		}

		mLanguages = langs.ToArray();
		mDictionary = dict;
		return true;
	}

	/// Splits CSV text into rows of fields; quoted fields may hold commas, doubled quotes and line breaks.
	static List<List<string>> ParseCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false, any = false;
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			if (quoted)
			{
				if (ch == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				}
				else field.Append(ch);
				continue;
			}
			if (ch == '"') { quoted = true; any = true; }
			else if (ch == ',') { row.Add(field.ToString()); field.Length = 0; any = true; }
			else if (ch == '\r' || ch == '\n')
			{
				if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				if (any || field.Length > 0) row.Add(field.ToString());
				if (row.Count > 0) rows.Add(row);
				row = new List<string>();
				field.Length = 0;
				any = false;
			}
			else { field.Append(ch); any = true; }
		}
		if (any || field.Length > 0) row.Add(field.ToString());
		if (row.Count > 0) rows.Add(row);
		return rows;
	}

	public static bool Exists(string key) { return dictionary.ContainsKey(key); }

	/// The text for key in the selected language, or the key itself when there is none.
	public static string Get(string key) { return Get(key, language); }

	public static string Get(string key, string lang)
	{
		if (key == null) return null;
		string[] vals;
		int i = Array.IndexOf(knownLanguages, lang);
		if (i < 0 && lang == mLanguage) i = 0;
		if (i >= 0 && mDictionary.TryGetValue(key, out vals) && i < vals.Length && !string.IsNullOrEmpty(vals[i])) return vals[i];
		return key;
	}
}
