using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's strings in the player's language: Russian where the system's language is, otherwise
/// English; a key that its table lacks is shown as it is.
/// </summary>
public static class XLocalization {

    static readonly Dictionary<string, string> english = new Dictionary<string, string>
    {
        { "Go", "Go" }
    };

    static readonly Dictionary<string, string> russian = new Dictionary<string, string>
    {
        { "Go", "Вперёд" }
    };

    public static string Get(string _key)
    {
        Dictionary<string, string> table = Application.systemLanguage == SystemLanguage.Russian ? russian : english;
        string text;
        return table.TryGetValue(_key, out text) ? text : _key;
    }
}
