// Stand-in for Unity's Resources folder and its asset kinds. A path names a file in Resources/
// beside the built game without its last extension; by extension: .prefab a GameObject (one line
// per object, "path: Component Component ..."), .asset a ScriptableObject from JSON, .bytes/.txt
// a TextAsset, .wav an AudioClip. A missing resource is null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object asset;
			if (!loaded.TryGetValue(key, out asset))
			{
				string file = FileFor(path);
				asset = file == null ? null : Read(file, type);
				if (asset != null) asset.name = Path.GetFileNameWithoutExtension(file);
				loaded[key] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(root, path);
			if (!Directory.Exists(folder)) return new T[0];
			return Directory.GetFiles(folder).OrderBy(f => f)
				.Select(f => Load(Path.GetRelativePath(root, Path.ChangeExtension(f, null)).Replace('\\', '/'), typeof(T)) as T)
				.Where(a => a != null).ToArray();
		}

		/// <summary>
		/// This does nothing here and loaded assets stay cached, while Unity frees the unused ones.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static string FileFor(string path)
		{
			string folder = Path.GetDirectoryName(Path.Combine(root, path));
			if (!Directory.Exists(folder)) return null;
			string last = Path.GetFileName(path);
			return Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == last);
		}

		static Object Read(string file, Type type)
		{
			switch (Path.GetExtension(file))
			{
				case ".prefab": return ReadPrefab(file);
				// The clip is empty here because the sound data is never read.
				case ".wav": return new AudioClip();
				case ".bytes":
				case ".txt":
					byte[] bytes = File.ReadAllBytes(file);
					if (type == typeof(Sprite)) return Sprite.Create(Texture2D.From(bytes), new Rect(), Vector2.zero);
					return new TextAsset { bytes = bytes };
				case ".asset":
					if (!typeof(ScriptableObject).IsAssignableFrom(type)) return null;
					object data = JsonSerializer.Deserialize(File.ReadAllText(file), type, new JsonSerializerOptions { IncludeFields = true });
					FillStrings(data);
					return (Object)data;
			}
			return null;
		}

		/// <summary>Unity gives "" for a string field the data leaves out, never null.</summary>
		static void FillStrings(object data)
		{
			if (data is IList)
			{
				foreach (object item in (IList)data) FillStrings(item);
				return;
			}
			foreach (FieldInfo f in data.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object value = f.GetValue(data);
				if (f.FieldType == typeof(string) && value == null) f.SetValue(data, "");
				else if (value != null && !f.FieldType.IsPrimitive && f.FieldType != typeof(string)) FillStrings(value);
			}
		}

		static GameObject ReadPrefab(string file)
		{
			Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
			GameObject top = null;
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string[] parts = line.Split(':');
				string path = parts[0].Trim();
				GameObject go = Engine.MakeAsset(path.Substring(path.LastIndexOf('/') + 1));
				if (path.Contains("/")) go.transform.parent = made[path.Substring(0, path.LastIndexOf('/'))].transform;
				else top = go;
				made[path] = go;
				foreach (string component in parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
					go.AddComponent(ComponentType(component));
			}
			return top;
		}

		static Type ComponentType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			}
			throw new InvalidDataException("no component named " + name);
		}
	}
}
