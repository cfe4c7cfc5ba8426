// Stand-in for Unity's PlayerPrefs: typed keys kept in memory, written by Save to a file in
// Application.persistentDataPath and read back on the next start.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = new Store();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload()
		{
			store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return store.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return store.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return store.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { Forget(key); store.ints[key] = value; }
		public static void SetFloat(string key, float value) { Forget(key); store.floats[key] = value; }
		public static void SetString(string key, string value) { Forget(key); store.strings[key] = value; }

		static void Forget(string key) { store.ints.Remove(key); store.floats.Remove(key); store.strings.Remove(key); }

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(store)); }
	}
}
