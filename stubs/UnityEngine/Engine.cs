// Stand-in for the Unity player loop: the host side of the engine stand-in. It keeps the scene's
// objects, calls the scripts' lifecycle methods (Awake, Start, Update, OnDestroy,
// OnApplicationPause), runs coroutines, destroys objects at the end of the frame and loads scenes
// through the host's builders. Stand-ins record here what a user would have seen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<Action> answers = new List<Action>();
		internal static bool building, makingAsset;
		static string nextScene;

		/// <summary>The host's builder for each scene name: it makes what the scene file would.</summary>
		public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		/// <summary>What the stand-ins showed a user (URL opened, share, ad, dialog ...), in order.</summary>
		public static readonly List<string> Records = new List<string>();
		/// <summary>Exceptions the scripts threw; Unity logs them and goes on with the frame.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static string SceneName { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return objects; } }
		public static bool QuitRequested { get; internal set; }
		public static string DataPath;

		public static void Record(string line) { Records.Add(line); }

		/// <summary>A plug-in's answer from native code: it reaches the scripts at the start of the next frame.</summary>
		public static void Later(Action answer) { answers.Add(answer); }

		/// <summary>Empties the scene and the engine's state, as a fresh start of the player.</summary>
		public static void Reset()
		{
			// The last run's objects are gone, so what the scripts cached of them reads as null.
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); routines.Clear(); doomed.Clear(); answers.Clear(); Records.Clear(); Errors.Clear();
			nextScene = null; SceneName = null; QuitRequested = false; Time.time = 0f;
			DataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			if (string.IsNullOrEmpty(DataPath))
				DataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tapstory");
			System.IO.Directory.CreateDirectory(DataPath);
			PlayerPrefs.Reload();
		}

		/// <summary>Makes objects outside the scene, as prefabs are: no lifecycle until cloned.</summary>
		public static GameObject MakeAsset(string name, Action<GameObject> fill = null)
		{
			makingAsset = true;
			try { GameObject go = new GameObject(name); fill?.Invoke(go); return go; }
			finally { makingAsset = false; }
		}

		public static void LoadScene(string name) { nextScene = name; }

		/// <summary>One frame: Start where due, Update, coroutines, then end-of-frame destroys and scene load.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (Action answer in answers.ToArray()) { answers.Remove(answer); try { answer(); } catch (Exception e) { Fail(e); } }
			List<MonoBehaviour> now = behaviours.FindAll(Live);
			foreach (MonoBehaviour mb in now)
				if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in now)
				if (mb.started && Live(mb)) Call(mb, "Update");
			foreach (Coroutine r in routines.ToArray())
				if (routines.Contains(r) && Time.time >= r.resumeAt) Step(r);
			EndOfFrame();
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			if (nextScene == null) return;
			string name = nextScene;
			nextScene = null;
			DestroyScene();
			if (!Builders.ContainsKey(name)) { Errors.Add("no scene named " + name); return; }
			SceneName = name;
			int first = objects.Count;
			building = true;
			try { Builders[name](); } finally { building = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go.activeInHierarchy) AwakeObject(go);
		}

		/// <summary>Destroys the scene's objects; the ones kept across scene loads stay.</summary>
		static void DestroyScene()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.FindAll(Live)) Call(mb, "OnApplicationPause", paused);
		}

		/// <summary>The player quits: every object is destroyed (OnDestroy runs), the scene's before the kept ones, and the prefs are written.</summary>
		public static void Quit()
		{
			DestroyScene();
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			PlayerPrefs.Save();
		}

		internal static void AwakeTree(GameObject go)
		{
			if (building || !go.inScene) return;
			AwakeObject(go);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
		}

		static void AwakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !((MonoBehaviour)c).awoken) Awake((MonoBehaviour)c);
		}

		internal static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static void DestroyLater(Object obj, float delay) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if ((object)go == null)
			{
				Component c = obj as Component;
				if ((object)c == null) { obj.destroyed = true; return; }
				Forget(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) Forget(c);
			go.destroyed = true;
			objects.Remove(go);
			if ((object)go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null) return;
			behaviours.Remove(mb);
			routines.RemoveAll(r => r.owner == mb);
			if (mb.awoken) Call(mb, "OnDestroy");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name)
		{
			MethodInfo m = Method(owner.GetType(), name, 0);
			if (m == null) { Errors.Add("Coroutine '" + name + "' couldn't be started"); return null; }
			Coroutine r = new Coroutine { owner = owner, name = name, routine = (IEnumerator)m.Invoke(owner, null) };
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			bool more;
			try { more = r.routine.MoveNext(); }
			catch (Exception e) { Fail(e); more = false; }
			if (!more) { routines.Remove(r); return; }
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.resumeAt = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2f);
		}

		/// <summary>Calls a script's message method by name, as Unity does, whatever its access.</summary>
		internal static void Call(Component target, string name, object arg = null)
		{
			MethodInfo m = Method(target.GetType(), name, 1) ?? Method(target.GetType(), name, 0);
			if (m == null) return;
			try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
		}

		static MethodInfo Method(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
			return methods[key] = found;
		}

		/// <summary>Logs an exception a script threw, as Unity does, and goes on.</summary>
		public static void Fail(Exception e)
		{
			Errors.Add(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			Console.Error.WriteLine("error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}
}
