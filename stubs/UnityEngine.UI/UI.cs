// Stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events): the state the
// scripts set and read; the host presses buttons and types into fields.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
		internal UnityEvent Copy() { UnityEvent e = (UnityEvent)MemberwiseClone(); e.listeners = new List<UnityAction>(listeners); return e; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// Clones keep AddListener listeners here, while Unity's Instantiate copies only persistent
		/// ones.
		/// </summary>
		internal override void OnCloned() { onClick = (ButtonClickedEvent)onClick.Copy(); }
	}

	public class InputField : Selectable
	{
		public string text = "";
		public Text textComponent;
	}

	public class ScrollRect : Behaviour { }
}
