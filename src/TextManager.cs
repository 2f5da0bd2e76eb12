using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Localized UI strings. Each language is a flat JSON object of key to text, embedded in the
/// assembly as Languages/&lt;language&gt;.json. The language saved under "save_language" is loaded
/// on first use; English is used when none is saved or the name is unknown.
/// </summary>
public static class TextManager {

	static Dictionary<string, string> strings;

	/// <summary>
	/// Text for key in the current language. A key the file lacks comes back unchanged, and a null
	/// key gives an empty string.
	/// </summary>
	public static string GetString(string key) {
		if (key == null) return string.Empty;
		if (strings == null) LoadLanguage(UnityEngine.PlayerPrefs.GetString("save_language", "english"));
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// Loads the language's file and makes it current; an empty or unknown name loads English.
	/// </summary>
	public static void LoadLanguage(string language) {
		Stream stream = Open(language) ?? Open("english");
		if (stream == null) {
			strings = new Dictionary<string, string>();
			return;
		}
		using (var reader = new StreamReader(stream)) {
			strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd()) ?? new Dictionary<string, string>();
		}
	}

	static Stream Open(string language) {
		if (string.IsNullOrEmpty(language)) return null;
		var assembly = typeof(TextManager).Assembly;
		foreach (string name in assembly.GetManifestResourceNames()) {
			if (name.EndsWith("." + language + ".json", StringComparison.Ordinal)) return assembly.GetManifestResourceStream(name);
		}
		return null;
	}
}
