// Stand-in for Unity's PlayerPrefs (UnityEngine): string preferences kept in a JSON file in Application.persistentDataPath (set by UNITY_DATA_PATH).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FilePath
		{
			get
			{
				return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			}
		}

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out string v) ? v : defaultValue; }
		/// <summary>
		/// Each set writes the file at once, unlike Unity, which writes to disk only on Save or on
		/// quitting.
		/// </summary>
		public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }

		public static void Save()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(Prefs));
		}

		internal static void Reset() { prefs = null; }
	}
}
