// Stand-in for the engine (UnityEngine): PlayerPrefs, kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		// Each value is kept with a type letter in front: s string.
		static Dictionary<string, string> Prefs
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (loadedFrom != file)
				{
					prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
					loadedFrom = file;
				}
				return prefs;
			}
		}

		internal static void Forget() => loadedFrom = null;

		static string Get(string key, char type) => Prefs.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;
		static void Set(string key, char type, string value) { Prefs[key] = type + value; Save(); }

		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void SetString(string key, string value) => Set(key, 's', value);
		public static void Save() { var p = Prefs; File.WriteAllText(loadedFrom, JsonSerializer.Serialize(p)); }
	}
}
