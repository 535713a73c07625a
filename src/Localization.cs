using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

// Texts by key from the table Resources/Localization: a header line, then one line a key,
// "Key<TAB>Russian<TAB>English". A text may name other keys in braces, e.g. "{City.Moscow}: {TimeUnits.Days}".
// Russian is shown on a Russian device, English elsewhere; an unknown key shows as itself.
public static class Localization
{
    static Dictionary<string, LocalizedObject> table;
    static readonly Regex keyInText = new Regex(@"\{([^{}]+)\}");

    static Dictionary<string, LocalizedObject> Table => table ??= load();

    // Every entry of the table, in its order.
    public static IEnumerable<LocalizedObject> Entries => Table.Values;

    static Dictionary<string, LocalizedObject> load()
    {
        var result = new Dictionary<string, LocalizedObject>();
        var asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            Debug.LogError("Localization table not found");
            return result;
        }
        var lines = asset.text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            var cells = lines[i].TrimEnd('\r').Split('\t');
            if (cells.Length >= 3 && cells[0].Length > 0)
                result[cells[0]] = new LocalizedObject { Key = cells[0], Russion = cells[1], English = cells[2] };
        }
        return result;
    }

    // The text of a key with the keys inside it left as they are; anything that is no key comes back unchanged.
    public static string GetFlatString(string key)
    {
        if (key == null || !Table.TryGetValue(key, out var entry))
            return key;
        var text = LocalizationModel.CurrentLanguage == SystemLanguage.Russian ? entry.Russion : entry.English;
        return string.IsNullOrEmpty(text) ? entry.English : text;
    }

    // The keys a text names in braces, in order.
    public static string[] GetAllKeysInString(string text)
    {
        var matches = keyInText.Matches(text ?? "");
        var keys = new string[matches.Count];
        for (int i = 0; i < keys.Length; i++)
            keys[i] = matches[i].Groups[1].Value;
        return keys;
    }

    // The translation of a key, or of a text naming keys, with every key inside translated in turn.
    public static string GetString(string key) => expand(GetFlatString(key), 0);

    static string expand(string text, int depth) =>
        text == null || depth > 8 ? text : keyInText.Replace(text, m => expand(GetFlatString(m.Groups[1].Value), depth + 1));
}
