// Replacement for the iTween tweening library: each tween is a component on the object it moves,
// so it runs with that object's frames. Moves the named axes (x/y/z; islocal) over "time" after
// "delay" with linear easing; looptype loop or pingPong repeats; "oncomplete" is sent to
// "oncompletetarget" (else the tweened object) with "oncompleteparams", at the end of each pass;
// ValueTo sends "onupdate" the value. A tween that starts ends a running one of its kind there.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBack, easeOutExpo, easeInOutQuad, easeInBack, easeOutQuad, easeOutElastic, easeInOutCubic }
	public enum LoopType { none, loop, pingPong }

	string kind;
	bool by, running, stopped;
	Hashtable args;
	float delay, time, elapsed;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", false); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.End();
	}

	static void Launch(GameObject target, Hashtable args, string kind, bool by)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.by = by;
		t.args = args;
		t.delay = Number(args, "delay", 0f);
		t.time = Number(args, "time", 1f);
	}

	static float Number(Hashtable args, string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

	void End()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped) return;
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float part = time <= 0f ? 1f : Math.Min(elapsed / time, 1f);
		Apply(part);
		if (part < 1f) return;
		string loop = args.Contains("looptype") ? args["looptype"].ToString() : "none";
		if (loop == "none") End();
		elapsed = 0f;
		if (loop == "pingPong") { Vector3 back = from; from = to; to = back; }
		Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
	}

	void Begin()
	{
		running = true;
		foreach (iTween other in gameObject.GetComponents<iTween>())
			if (other != this && other.running && other.kind == kind) other.End();
		if (kind == "value")
		{
			from = new Vector3(Number(args, "from", 0f), 0, 0);
			to = new Vector3(Number(args, "to", 0f), 0, 0);
			return;
		}
		from = kind == "move" ? transform.localPosition : kind == "scale" ? transform.localScale : transform.localEulerAngles;
		to = by ? new Vector3(from.x + Number(args, "x", 0f), from.y + Number(args, "y", 0f), from.z + Number(args, "z", 0f))
			: new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
	}

	void Apply(float part)
	{
		Vector3 now = new Vector3(from.x + (to.x - from.x) * part, from.y + (to.y - from.y) * part, from.z + (to.z - from.z) * part);
		if (kind == "move") transform.localPosition = now;
		else if (kind == "scale") transform.localScale = now;
		else if (kind == "rotate") transform.localEulerAngles = now;
		else Send("onupdate", "onupdatetarget", now.x);
	}

	void Send(string method, string targetKey, object value)
	{
		if (!args.Contains(method)) return;
		GameObject target = args.Contains(targetKey) ? (GameObject)args[targetKey] : gameObject;
		if (target) target.SendMessage((string)args[method], value);
	}
}
