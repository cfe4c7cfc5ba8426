// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): what the scripts call, with Unity's null rules.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be copied here; Unity also instantiates a component or an
			// asset.
			GameObject copy = ((GameObject)original).CloneTree(null);
			copy.name = original.name + "(Clone)";
			Engine.AwakeTree(copy);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			// Here the rotation is ignored and the position is set as local; Unity sets both in
			// world space.
			copy.transform.localPosition = position;
			return copy;
		}

		public static void Destroy(Object obj, float t = 0f) { if (!Dead(obj)) Engine.DestroyLater(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!Dead(obj)) Engine.DestroyNow(obj); }

		/// <summary>
		/// A component argument throws here, while Unity also accepts a component and keeps its
		/// object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (MonoBehaviour mb in Engine.behaviours)
				if (!mb.destroyed && type.IsInstanceOfType(mb) && mb.gameObject.activeInHierarchy) return mb;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, keep, active = true;

		public GameObject(string name) : this(name, !Engine.makingAsset) { }

		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			if (scene) Engine.objects.Add(this);
			Attach(new RectTransform());
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			if (value && activeInHierarchy) Engine.AwakeTree(this);
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) { return components.Find(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : class { return components.FindAll(c => !c.destroyed && c is T).ConvertAll(c => c as T).ToArray(); }

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type));
			if (c is MonoBehaviour && inScene && !Engine.building && activeInHierarchy) Engine.Awake((MonoBehaviour)c);
			return c;
		}

		Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (inScene && c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		/// <summary>Unity's SendMessage: calls the named method on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		internal GameObject CloneTree(Transform parent)
		{
			GameObject copy = new GameObject(name, true) { active = active };
			copy.components.Clear();
			foreach (Component c in components)
				if (!c.destroyed) copy.Attach(c.Clone());
			copy.transform.parent = parent;
			foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		internal Component Clone()
		{
			Component c = (Component)MemberwiseClone();
			c.OnCloned();
			return c;
		}

		/// <summary>Gives a clone its own copies of state that must not be shared with the original.</summary>
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void OnCloned() { awoken = false; started = false; }

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, methodName); }
		public void StopCoroutine(string methodName) { Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		/// <summary>
		/// This gives the local angles, while Unity's eulerAngles are in world space.
		/// </summary>
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found.children.Find(t => !t.destroyed && t.gameObject.name == part);
				if (found == null) return null;
			}
			return found;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal override void OnCloned() { children = new List<Transform>(); parentTransform = null; }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
