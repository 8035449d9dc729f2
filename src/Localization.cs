/*
 * Reads the CSV once, on the first Get, and returns the current language's column from the key's
 * row; any lookup it cannot make returns the key itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts from the CSV Resources/Localization: a "key,English,..." header, then one key a line.
/// </summary>
public static class Localization
{
	public static string language = "English";

	static string[] languages;

	static Dictionary<string, string[]> texts;

	public static string Get(string key)
	{
		if (texts == null)
			Load();

		int column = Array.IndexOf(languages, language);
		string[] row;
		// Column 0 holds the keys, so a language absent from the header (-1) falls back to the
		// key; with the header "key,English" and the row "hello,Hello", "English" gives column 1
		// and "Hello".
		if (column > 0 && texts.TryGetValue(key, out row) && column < row.Length)
			return row[column];
		return key;
	}

	static void Load()
	{
		string[] lines = Resources.Load<TextAsset>("Localization").text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		languages = lines[0].Split(',');
		texts = new Dictionary<string, string[]>();
		for (int i = 1; i < lines.Length; i++)
		{
			string[] row = lines[i].Split(',');
			texts[row[0]] = row;
		}
	}
}
