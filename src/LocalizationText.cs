using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The string table: a row per key, a tab-separated column per language, named in the first row.
/// </summary>
public static class LocalizationText
{
    public static string[] languages;
    public static Dictionary<string, string[]> texts;

    public static void InitText()
    {
        string[] rows = (Resources.Load("Data/LocalizationText") as TextAsset).text.Split('\n');
        languages = rows[0].TrimEnd('\r').Split('\t');
        texts = new Dictionary<string, string[]>();
        for (int idx = 1; idx < rows.Length; idx++)
        {
            string[] cells = rows[idx].TrimEnd('\r').Split('\t');
            if (cells.Length == languages.Length)
            {
                texts[cells[0]] = cells;
            }
        }
    }
}

public static class LocalStringDatabase
{
    public static int languageColumn;

    /// <summary>
    /// Picks the column of the language, English where the table has none.
    /// </summary>
    public static void Initialize(string language)
    {
        languageColumn = Array.IndexOf(LocalizationText.languages, language);
        if (languageColumn < 1)
        {
            languageColumn = Array.IndexOf(LocalizationText.languages, "English");
        }
    }
}

public static class StringDatabase
{
    public static string GetString(string key)
    {
        return LocalizationText.texts[key][LocalStringDatabase.languageColumn];
    }
}
