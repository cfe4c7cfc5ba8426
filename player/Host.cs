using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for a user: builds the first scene, runs frames at a fixed step and carries
/// out the commands (click, type, wait, pause, resume, answer, load, show, quit).
/// </summary>
public class Host
{
	/// <summary>The frame step: 1/32 s adds up to whole seconds exactly.</summary>
	public const float Step = 1f / 32f;

	int recordsShown;

	public bool Ended { get; private set; }

	public Host()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene("LoadingScene");
		Engine.Frame(0f);
	}

	/// <summary>Carries out one command line and returns what it printed.</summary>
	public string Run(string line)
	{
		List<string> output = new List<string>();
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "click": output.Add(Click(arg)); break;
			case "type": output.Add(Type(arg, words.Length > 2 ? words[2] : "")); break;
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "pause": Engine.Pause(true); break;
			case "resume": Engine.Pause(false); break;
			case "answer":
				if (DialogManager.Instance.Open == null) output.Add("no dialog is open");
				else DialogManager.Instance.Answer(arg == "yes");
				break;
			case "load": Engine.LoadScene(arg); Frames(2); break;
			case "show": output.Add(Show()); break;
			case "quit": Quit(); break;
			default: output.Add("unknown command: " + words[0]); break;
		}
		for (; recordsShown < Engine.Records.Count; recordsShown++) output.Add("» " + Engine.Records[recordsShown]);
		return string.Join("\n", output.Where(s => s.Length > 0));
	}

	public void Wait(float seconds) { Frames((int)Math.Round(seconds / Step)); }

	void Frames(int count)
	{
		for (int i = 0; i < count && !Ended; i++)
		{
			Engine.Frame(Step);
			if (Engine.QuitRequested) Quit();
		}
	}

	public void Quit()
	{
		if (Ended) return;
		Engine.Quit();
		Ended = true;
	}

	/// <summary>The object at a path of names from a scene root, like "footer/2"; null when there is none.</summary>
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null).OrderBy(o => !o.activeSelf))
		{
			if (root.name != names[0]) continue;
			if (names.Length == 1) return root;
			Transform found = root.transform.Find(string.Join("/", names.Skip(1)));
			if (found != null) return found.gameObject;
		}
		return null;
	}

	static string PathOf(GameObject go)
	{
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	/// <summary>Unity takes a click only on an active, enabled, interactable button that can be seen.</summary>
	static bool Clickable(Button button)
	{
		Image image = button.GetComponent<Image>();
		return button.gameObject.activeInHierarchy && button.enabled && button.interactable && (image == null || image.enabled);
	}

	string Click(string path)
	{
		GameObject go = Find(path);
		Button button = go == null ? null : go.GetComponent<Button>();
		if (button == null) return "no button at " + path;
		if (!Clickable(button)) return "can't click " + path + ": it is hidden, disabled or not interactable";
		Invoke(button.onClick.Invoke);
		return "";
	}

	string Type(string path, string text)
	{
		GameObject go = Find(path);
		InputField field = go == null ? null : go.GetComponent<InputField>();
		if (field == null || !go.activeInHierarchy || !field.interactable) return "no input field at " + path;
		field.text = text;
		if (field.textComponent != null) field.textComponent.text = text;
		return "";
	}

	static void Invoke(Action action)
	{
		try { action(); }
		catch (Exception e) { Engine.Fail(e); }
	}

	/// <summary>The scene's name, its active texts and clickable buttons, and any open dialog.</summary>
	public string Show()
	{
		List<string> lines = new List<string> { "scene " + Engine.SceneName };
		foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
			Describe(go, lines);
		if (DialogManager.Instance.Open != null) lines.Add("dialog " + DialogManager.Instance.Open);
		return string.Join("\n", lines);
	}

	static void Describe(GameObject go, List<string> lines)
	{
		Text text = go.GetComponent<Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) lines.Add("text " + PathOf(go) + ": " + text.text.Replace("\n", " / "));
		InputField field = go.GetComponent<InputField>();
		if (field != null) lines.Add("input " + PathOf(go) + ": " + field.text);
		Button button = go.GetComponent<Button>();
		if (button != null && Clickable(button)) lines.Add("button " + PathOf(go));
		foreach (Transform child in go.transform)
			if (child.gameObject.activeSelf) Describe(child.gameObject, lines);
	}
}
